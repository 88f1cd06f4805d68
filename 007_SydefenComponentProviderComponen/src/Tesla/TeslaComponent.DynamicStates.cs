/*
 * Polls the Tesla API once per call and pushes the results into per-vehicle shared properties.
 * RequestDynamicStates first decides whether this cycle is a forced full refresh. It then lists
 * the account's vehicles, refreshing the access token and retrying once if that request fails, and
 * publishes state, option codes, VIN and the calendar flag for each listed vehicle that is
 * configured locally. Next it walks the configured vehicles and fetches mobile access and the
 * combined vehicle-data payload for each, handing every field to the Update...Sp helpers by suffix
 * key. The fullRefresh flag is passed with every send so that, on a full refresh, values go out
 * even when unchanged.
 */
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.Tesla;
using Sydefen.Utils;
using Sydefen.ComponentUtils.Tesla;
using System;
using System.Net;
using Sydefen.ComponentUtils.Tesla.JSON;
using Sydefen.ComponentUtils.Tesla.VehicleDataResponse;
using Sydefen.Definitions.DataPoint;
using System.Linq;
using Sydefen.Component.Definitions.Communication;

namespace Sydefen.ComponentProvider.Components.Tesla
{
	public partial class TeslaComponent : SydefenComponent, IDataConfigAccess
	{
		#region Internal

		/// <summary>
		/// Refresh all dynamic states which can be retrieved from the Tesla API
		/// </summary>
		void RequestDynamicStates()
		{
			// httpResponse and error are shared by every request in this method and are
			// overwritten through ref by each call. error starts empty rather than null, so the
			// Contains checks further down have a string to search even before a call assigns it.
			string httpResponse = null;
			string error = "";
			bool fullRefresh = false;
			// A full refresh is due once _Property_RefreshInterval minutes have passed since
			// LastFullRefresh. With an interval of 15 and the last full refresh at 10:00, a call
			// at 10:16 sets fullRefresh and moves LastFullRefresh to 10:16, while a call at 10:10
			// does not. An interval of zero or below disables full refreshes, so every value is
			// then sent only when ValueChanged reports a change. The timestamp is moved here,
			// before the _tesla null check, so a cycle with no client still consumes a due full
			// refresh.
			if (_Property_RefreshInterval > 0 && DateTime.Now > LastFullRefresh.AddMinutes(_Property_RefreshInterval))
			{
				fullRefresh = true;
				LastFullRefresh = DateTime.Now;
			}
			#region Get Vehicles
			// Without a client nothing is requested and no shared property is touched this cycle.
			if (_tesla != null)
			{
				PrintMessageToDebugSp("RequestDynamicStates initiated.");

				JsonVehicles vehicles = null;
				// GetVehicles fills code only for the log message; control flow looks only at the
				// boolean result.
				HttpStatusCode code = default(HttpStatusCode);
				bool r = _tesla.GetVehicles(ref vehicles, ref httpResponse, ref error, ref code);
				if (!r)
				{
					// Any failure of the vehicle list, whatever the status code, is treated as a
					// possibly expired token: Init is asked for a fresh one and the list is
					// requested once more.
					PrintMessageToDebugSp("GetVehicles() request failed. Try to refresh access token. Error = " + error + " / Code = " + code + " / Response = " + httpResponse);
					string token;
					// Init reports the new token through out and overwrites error, so the
					// GetVehicles error survives only in the log line above.
					r = _tesla.Init(out token, out error);

					if (r)
					{
						PrintMessageToDebugSp("Token refresh succeeded");
						// Sending false clears the refresh-failed output after an earlier failure.
						// Because of the null-conditional, nothing is sent when that output does
						// not exist.
						_spOutTokenRefreshFailed?.SendValue(false);
						// The new token is written into the connection property before
						// RuntimeValuesStore runs, so the store is called with the refreshed value
						// already in place.
						_Property_Connection.AccessToken = token;
						RuntimeValuesStore();
						// There is only one retry. If it also fails, r stays false, the failure
						// branch below logs it, and the per-vehicle requests still run.
						r = _tesla.GetVehicles(ref vehicles, ref httpResponse, ref error, ref code);
					}
					else
					{
						PrintMessageToDebugSp("Token refresh failed: " + error);
						_spOutTokenRefreshFailed?.SendValue(true);
						// Returning here skips the vehicle list and every per-vehicle request for
						// this cycle, so after a failed token refresh no shared property changes
						// except the failure flag.
						return;
					}
				}
				if (r)
				{
					// The raw body goes to the responses output before the parsed object is
					// examined, so it is published even when vehicles comes back null.
					_spOutResponses.SendValue(httpResponse);
					// A successful call that yields no parsed object updates nothing and logs
					// nothing.
					if (vehicles != null)
					{
						PrintMessageToDebugSp("GetVehicles() request succeed.");
						// Entries from the API are matched to configured vehicles by id. An id
						// with no local vehicle only produces the log line in the else branch.
						foreach (var jvehicle in vehicles.response)
						{
							var vehicle = GetVehicleById(jvehicle.id);
							if (vehicle != null)
							{
								// Each value has its own shared property, found by an internal
								// name built from the vehicle and a suffix key. The same suffix is
								// the key passed to ValueChanged, so both must use the same
								// string. A missing property means the value is not exposed, and
								// it is skipped.
								SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixState"));
								if (sp != null)
								{
									// Because of the short-circuit, ValueChanged is not evaluated
									// at all on a full refresh. Otherwise the value is sent only
									// when ValueChanged reports a change.
									if (fullRefresh || vehicle.ValueChanged("SpNameSuffixState", jvehicle.state))
									{
										// Each value has its own try/catch, so a conversion
										// failure on one field is logged and the remaining fields
										// and vehicles still run.
										try
										{
											if (jvehicle.state != null)
											{
												sp.SendValue(Convert.ToString(jvehicle.state));
											}
											else
											{
												// A null state is sent as null rather than skipped,
												// so consumers see the field cleared.
												sp.SendValue(null);
											}
										}
										catch
										{
											PrintMessageToDebugSp("GetVehicles() Error converting state", true);
										}
									}
								}
								// The option codes, VIN and calendar flag follow the same lookup,
								// change check and null handling as the state above, each with its
								// own suffix key.
								sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixOptionCodes"));
								if (sp != null)
								{
									if (fullRefresh || vehicle.ValueChanged("SpNameSuffixOptionCodes", jvehicle.option_codes))
									{
										try
										{
											if (jvehicle.option_codes != null)
											{
												sp.SendValue(Convert.ToString(jvehicle.option_codes));
											}
											else
											{
												sp.SendValue(null);
											}
										}
										catch
										{
											PrintMessageToDebugSp("GetVehicles() Error converting option_codes", true);
										}
									}
								}
								sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixVin"));
								if (sp != null)
								{
									if (fullRefresh || vehicle.ValueChanged("SpNameSuffixVin", jvehicle.vin))
									{
										try
										{
											if (jvehicle.vin != null)
											{
												sp.SendValue(Convert.ToString(jvehicle.vin));
											}
											else
											{
												sp.SendValue(null);
											}
										}
										catch
										{
											PrintMessageToDebugSp("GetVehicles() Error converting vin", true);
										}
									}
								}
								sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixCalendarEnabled"));
								// This is the same pattern folded into one condition. Testing sp
								// first keeps ValueChanged from being evaluated when the property
								// is missing.
								if (sp != null && (fullRefresh || vehicle.ValueChanged("SpNameSuffixCalendarEnabled", jvehicle.calendar_enabled)))
								{
									try
									{
										if (jvehicle.calendar_enabled != null)
										{
											// The flag is wrapped in DataPointBooleanValue instead
											// of being sent as text. Convert.ToBoolean accepts a
											// bool or the strings true/false in any case. Any
											// other string, such as "1", throws FormatException,
											// which lands in the catch below.
											sp.SendValue(new DataPointBooleanValue(Convert.ToBoolean(jvehicle.calendar_enabled)));
										}
										else
										{
											sp.SendValue(null);
										}
									}
									catch
									{
										PrintMessageToDebugSp("GetVehicles() Error converting calendar_enabled", true);
									}
								}
							}
							else
							{
								// Reached for each listed vehicle id that has no configured
								// vehicle. The message includes the whole response body.
								PrintMessageToDebugSp("GetVehicles() request succeed - but got empty response. " + httpResponse);
							}
						}
					}
				}
				else
				{
					// Only reached when the token refresh succeeded but the retried list request
					// still failed. The per-vehicle section below runs anyway.
					PrintMessageToDebugSp("GetVehicles() request failed. Error = " + error + " \r\nResponse = " + httpResponse);
				}

				#endregion

				#region Get States of all other requests
				// Both result holders are declared once, outside the loop, and passed by ref to
				// each vehicle's request.
				JsonMobileEnabled mobile = null;
				VehicleDataResponse response = null;
				// This loop walks the locally configured vehicles, not the list just fetched. It
				// therefore runs even when the list request failed, and it queries a configured
				// vehicle whatever that list contained.
				foreach (var vehicle in _Property_Vehicles.Values)
				{
					// Mobile access is requested per vehicle id. Only the call's boolean decides
					// success, and the body is echoed to the responses output like the list
					// response.
					if (_tesla.GetMobileEnabled(vehicle.VehicleId, ref mobile, ref httpResponse, ref error))
					{
						_spOutResponses.SendValue(httpResponse);
						if (mobile != null)
						{
							SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixMobileAccess"));
							// Same rule as the list fields: forced on a full refresh, otherwise
							// gated by ValueChanged under its own suffix key for this vehicle.
							if (sp != null && (fullRefresh || vehicle.ValueChanged("SpNameSuffixMobileAccess", mobile.response)))
							{
								try
								{
									if (mobile.response != null)
									{
										// Same conversion as calendar_enabled. A parse failure is
										// logged, and this vehicle still goes on to the
										// vehicle-data request.
										sp.SendValue(new DataPointBooleanValue(Convert.ToBoolean(mobile.response)));
									}
									else
									{
										sp.SendValue(null);
									}
								}
								catch
								{
									PrintMessageToDebugSp("GetMobileEnabled() Error converting mobileEnabled", true);
								}
							}
						}
					}
					else
					{
						PrintMessageToDebugSp("GetMobileEnabled() request failed. Error = " + error + " \r\nResponse = " + httpResponse);
						// The "vehicle unavailable" check only adds a hint to the log; no wake-up
						// is sent from here. The loop continues with the vehicle-data request for
						// the same vehicle.
						if (error.Contains("vehicle unavailable"))
						{
							PrintMessageToDebugSp("Try to wake up the car using the wake up command from the app or the data point.");
						}
					}

					#endregion

					// One request returns the vehicle, drive, climate, charge and config sections
					// together. Each section is handled only when present, so a missing section
					// leaves its shared properties untouched, unlike the list fields above, which
					// are sent as null.
					if (_tesla.GetVehicleData(vehicle.VehicleId, ref response, ref httpResponse, ref error))
					{
						// The body is echoed before the null checks, as with the other two
						// requests.
						_spOutResponses.SendValue(httpResponse);
						if (response != null && response.Response != null)
						{
							PrintMessageToDebugSp("GetVehicleData() request succeed.");
							// vehicle state
							if (response.Response.VehicleState != null)
							{
								// Each call hands the helper a suffix key, one field, the
								// fullRefresh flag and a Type for that field, so this cycle's
								// forced-send rule reaches every value.
								UpdateVehicleStateSp(vehicle, "SpNameSuffixApiVersion", response.Response.VehicleState.ApiVersion, fullRefresh, typeof(float));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixAutoparkStateV2", response.Response.VehicleState.AutoparkStateV2, fullRefresh, typeof(string));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixCalendarSupported", response.Response.VehicleState.CalendarSupported, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixParsedCalendarSupported", response.Response.VehicleState.ParsedCalendarSupported, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixCarVersion", response.Response.VehicleState.CarVersion, fullRefresh, typeof(string));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixCenterDisplayState", response.Response.VehicleState.CenterDisplayState, fullRefresh, typeof(ushort));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixDf", response.Response.VehicleState.Df, fullRefresh, typeof(ushort));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixDr", response.Response.VehicleState.Dr, fullRefresh, typeof(ushort));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixFt", response.Response.VehicleState.Ft, fullRefresh, typeof(ushort));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixPf", response.Response.VehicleState.Pf, fullRefresh, typeof(ushort));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixPr", response.Response.VehicleState.Pr, fullRefresh, typeof(ushort));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixRt", response.Response.VehicleState.Rt, fullRefresh, typeof(ushort));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsHardWarningFl", response.Response.VehicleState.TpmsHardWarningFl, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsHardWarningFr", response.Response.VehicleState.TpmsHardWarningFr, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsHardWarningRl", response.Response.VehicleState.TpmsHardWarningRl, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsHardWarningRr", response.Response.VehicleState.TpmsHardWarningRr, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsSoftWarningFl", response.Response.VehicleState.TpmsSoftWarningFl, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsSoftWarningFr", response.Response.VehicleState.TpmsSoftWarningFr, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsSoftWarningRl", response.Response.VehicleState.TpmsSoftWarningRl, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsSoftWarningRr", response.Response.VehicleState.TpmsSoftWarningRr, fullRefresh, typeof(bool));
								// The four TPMS timestamps pass through GetDateTime before being
								// handed on, paired with typeof(uint), while the pressures next to
								// them go through unchanged as float.
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsLastSeenPressureTimeFl", GetDateTime(response.Response.VehicleState.TpmsLastSeenPressureTimeFl), fullRefresh, typeof(uint));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsLastSeenPressureTimeFr", GetDateTime(response.Response.VehicleState.TpmsLastSeenPressureTimeFr), fullRefresh, typeof(uint));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsLastSeenPressureTimeRl", GetDateTime(response.Response.VehicleState.TpmsLastSeenPressureTimeRl), fullRefresh, typeof(uint));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsLastSeenPressureTimeRr", GetDateTime(response.Response.VehicleState.TpmsLastSeenPressureTimeRr), fullRefresh, typeof(uint));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsPressureFl", response.Response.VehicleState.TpmsPressureFl, fullRefresh, typeof(float));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsPressureFr", response.Response.VehicleState.TpmsPressureFr, fullRefresh, typeof(float));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsPressureRl", response.Response.VehicleState.TpmsPressureRl, fullRefresh, typeof(float));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsPressureRr", response.Response.VehicleState.TpmsPressureRr, fullRefresh, typeof(float));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsRcpFrontValue", response.Response.VehicleState.TpmsRcpFrontValue, fullRefresh, typeof(float));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixTpmsRcpRearValue", response.Response.VehicleState.TpmsRcpRearValue, fullRefresh, typeof(float));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixLocked", response.Response.VehicleState.Locked, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixNotificationsSupported", response.Response.VehicleState.NotificationsSupported, fullRefresh, typeof(bool));
								// Odometer goes through ConvertToMilesOrKilometers. The same
								// conversion is applied below to speed, the three battery ranges,
								// miles added and charge rate. Pressures, temperatures, currents,
								// power and coordinates are passed unchanged.
								UpdateVehicleStateSp(vehicle, "SpNameSuffixOdometer", ConvertToMilesOrKilometers(response.Response.VehicleState.Odometer), fullRefresh, typeof(float));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixRemoteStart", response.Response.VehicleState.RemoteStart, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixRemoteStartSupported", response.Response.VehicleState.RemoteStartSupported, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixRemoteStartEnabled", response.Response.VehicleState.RemoteStartEnabled, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixValetMode", response.Response.VehicleState.ValetMode, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixValetPinNeeded", response.Response.VehicleState.ValetPinNeeded, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixVehicleName", response.Response.VehicleState.VehicleName, fullRefresh, typeof(string));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixfd_window", response.Response.VehicleState.FdWindow, fullRefresh, typeof(byte));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixfp_window", response.Response.VehicleState.FpWindow, fullRefresh, typeof(byte));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixrd_window", response.Response.VehicleState.RdWindow, fullRefresh, typeof(byte));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixrp_window", response.Response.VehicleState.RpWindow, fullRefresh, typeof(byte));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixis_user_present", response.Response.VehicleState.IsUserPresent, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixsentry_mode", response.Response.VehicleState.SentryMode, fullRefresh, typeof(bool));
								UpdateVehicleStateSp(vehicle, "SpNameSuffixsentry_mode_available", response.Response.VehicleState.SentryModeAvailable, fullRefresh, typeof(bool));

								// The software-update and speed-limit sub-objects are checked
								// separately inside the vehicle state. When either is absent, its
								// properties are not touched this cycle, even though the rest of
								// the vehicle state was updated.
								if (response.Response.VehicleState.SoftwareUpdate != null)
								{
									UpdateVehicleStateSp(vehicle, "SpNameSuffixsoftware_update_download_perc", response.Response.VehicleState.SoftwareUpdate.DownloadPerc, fullRefresh, typeof(byte));
									UpdateVehicleStateSp(vehicle, "SpNameSuffixsoftware_update_expected_duration_sec", response.Response.VehicleState.SoftwareUpdate.ExpectedDurationSec, fullRefresh, typeof(ushort));
									UpdateVehicleStateSp(vehicle, "SpNameSuffixsoftware_update_install_perc", response.Response.VehicleState.SoftwareUpdate.InstallPerc, fullRefresh, typeof(byte));
									UpdateVehicleStateSp(vehicle, "SpNameSuffixsoftware_updates_tatus", response.Response.VehicleState.SoftwareUpdate.Status, fullRefresh, typeof(string));
									UpdateVehicleStateSp(vehicle, "SpNameSuffixsoftware_update_version", response.Response.VehicleState.SoftwareUpdate.Version, fullRefresh, typeof(string));
								}
								if (response.Response.VehicleState.SpeedLimitMode != null)
								{
									UpdateVehicleStateSp(vehicle, "SpNameSuffixspeed_limit_mode_active", response.Response.VehicleState.SpeedLimitMode.Active, fullRefresh, typeof(bool));
									UpdateVehicleStateSp(vehicle, "SpNameSuffixspeed_limit_mode_current_limit_mph", response.Response.VehicleState.SpeedLimitMode.CurrentLimitMph, fullRefresh, typeof(ushort));
									UpdateVehicleStateSp(vehicle, "SpNameSuffixspeed_limit_mode_max_limit_mph", response.Response.VehicleState.SpeedLimitMode.MaxLimitMph, fullRefresh, typeof(ushort));
									UpdateVehicleStateSp(vehicle, "SpNameSuffixspeed_limit_mode_min_limit_mph", response.Response.VehicleState.SpeedLimitMode.MinLimitMph, fullRefresh, typeof(ushort));
									UpdateVehicleStateSp(vehicle, "SpNameSuffixspeed_limit_mode_pin_code_set", response.Response.VehicleState.SpeedLimitMode.PinCodeSet, fullRefresh, typeof(bool));
								}
							}

							// Drive state
							if (response.Response.DriveState != null)
							{
								// ShiftState goes through with typeof(object), as do the two
								// temperature directions and two scheduled-charging fields below,
								// rather than a concrete value type.
								UpdateDriveStateSp(vehicle, "SpNameSuffixShiftState", response.Response.DriveState.ShiftState, fullRefresh, typeof(object));
								UpdateDriveStateSp(vehicle, "SpNameSuffixSpeed", ConvertToMilesOrKilometers(response.Response.DriveState.Speed), fullRefresh, typeof(float));
								UpdateDriveStateSp(vehicle, "SpNameSuffixLatitude", response.Response.DriveState.Latitude, fullRefresh, typeof(double));
								UpdateDriveStateSp(vehicle, "SpNameSuffixLongitude", response.Response.DriveState.Longitude, fullRefresh, typeof(double));
								UpdateDriveStateSp(vehicle, "SpNameSuffixnative_location_supported", response.Response.DriveState.NativeLocationSupported, fullRefresh, typeof(bool));
								UpdateDriveStateSp(vehicle, "SpNameSuffixnative_type", response.Response.DriveState.NativeType, fullRefresh, typeof(string));
								UpdateDriveStateSp(vehicle, "SpNameSuffixnative_latitude", response.Response.DriveState.NativeLatitude, fullRefresh, typeof(double));
								UpdateDriveStateSp(vehicle, "SpNameSuffixnative_longitude", response.Response.DriveState.NativeLongitude, fullRefresh, typeof(double));
								UpdateDriveStateSp(vehicle, "SpNameSuffixHeadding", response.Response.DriveState.Heading, fullRefresh, typeof(UInt16));
								UpdateDriveStateSp(vehicle, "SpNameSuffixGpsAsOff", response.Response.DriveState.GpsAsOf, fullRefresh, typeof(UInt32));
								UpdateDriveStateSp(vehicle, "SpNameSuffixpower", response.Response.DriveState.Power, fullRefresh, typeof(ushort));
							}

							// Climate state
							if (response.Response.ClimateState != null)
							{
								// Climate fields use UpdateClimateStateSp with the same arguments
								// as the vehicle-state calls. Temperatures are passed as received,
								// without any unit conversion.
								UpdateClimateStateSp(vehicle, "SpNameSuffixInsideTemperature", response.Response.ClimateState.InsideTemp, fullRefresh, typeof(float));
								UpdateClimateStateSp(vehicle, "SpNameSuffixOutsideTemperature", response.Response.ClimateState.OutsideTemp, fullRefresh, typeof(float));
								UpdateClimateStateSp(vehicle, "SpNameSuffixDriverTemperatureSetting", response.Response.ClimateState.DriverTempSetting, fullRefresh, typeof(float));
								UpdateClimateStateSp(vehicle, "SpNameSuffixPassengerTemperatureSetting", response.Response.ClimateState.PassengerTempSetting, fullRefresh, typeof(float));
								UpdateClimateStateSp(vehicle, "SpNameSuffixLeftTempDirection", response.Response.ClimateState.LeftTempDirection, fullRefresh, typeof(object));
								UpdateClimateStateSp(vehicle, "SpNameSuffixRightTempDirection", response.Response.ClimateState.RightTempDirection, fullRefresh, typeof(object));
								UpdateClimateStateSp(vehicle, "SpNameSuffixIsAutoConditioningOn", response.Response.ClimateState.IsAutoConditioningOn, fullRefresh, typeof(bool));
								UpdateClimateStateSp(vehicle, "SpNameSuffixIsFrontDefrosterOn", response.Response.ClimateState.IsFrontDefrosterOn, fullRefresh, typeof(bool));
								UpdateClimateStateSp(vehicle, "SpNameSuffixIsRearDefrosterOn", response.Response.ClimateState.IsRearDefrosterOn, fullRefresh, typeof(bool));
								UpdateClimateStateSp(vehicle, "SpNameSuffixFanStatus", response.Response.ClimateState.FanStatus, fullRefresh, typeof(ushort));
								UpdateClimateStateSp(vehicle, "SpNameSuffixSeatHeaterLeft", response.Response.ClimateState.SeatHeaterLeft, fullRefresh, typeof(ushort));
								UpdateClimateStateSp(vehicle, "SpNameSuffixSeatHeaterRight", response.Response.ClimateState.SeatHeaterRight, fullRefresh, typeof(ushort));
								UpdateClimateStateSp(vehicle, "SpNameSuffixIsClimateOn", response.Response.ClimateState.IsClimateOn, fullRefresh, typeof(bool));
								UpdateClimateStateSp(vehicle, "SpNameSuffixIsAutoConditioningOn", response.Response.ClimateState.IsAutoConditioningOn, fullRefresh, typeof(bool));
								UpdateClimateStateSp(vehicle, "SpNameSuffixIsFrontDefrosterOn", response.Response.ClimateState.IsFrontDefrosterOn, fullRefresh, typeof(bool));
								UpdateClimateStateSp(vehicle, "SpNameSuffixis_preconditioning", response.Response.ClimateState.IsPreconditioning, fullRefresh, typeof(bool));
								UpdateClimateStateSp(vehicle, "SpNameSuffixIsRearDefrosterOn", response.Response.ClimateState.IsRearDefrosterOn, fullRefresh, typeof(bool));
								UpdateClimateStateSp(vehicle, "SpNameSuffixMinAvailableTemp", response.Response.ClimateState.MinAvailTemp, fullRefresh, typeof(float));
								UpdateClimateStateSp(vehicle, "SpNameSuffixMaxAvailableTemp", response.Response.ClimateState.MaxAvailTemp, fullRefresh, typeof(float));
								UpdateClimateStateSp(vehicle, "SpNameSuffixbattery_heater", response.Response.ClimateState.BatteryHeater, fullRefresh, typeof(bool));
								UpdateClimateStateSp(vehicle, "SpNameSuffixbattery_heater_no_power", response.Response.ClimateState.BatteryHeaterNoPower, fullRefresh, typeof(bool));
								UpdateClimateStateSp(vehicle, "SpNameSuffixclimate_keeper_mode", response.Response.ClimateState.ClimateKeeperMode, fullRefresh, typeof(string));
								UpdateClimateStateSp(vehicle, "SpNameSuffixdefrost_mode", response.Response.ClimateState.DefrostMode, fullRefresh, typeof(byte));
								UpdateClimateStateSp(vehicle, "SpNameSuffixremote_heater_control_enabled", response.Response.ClimateState.RemoteHeaterControlEnabled, fullRefresh, typeof(bool));
								UpdateClimateStateSp(vehicle, "SpNameSuffixside_mirror_heaters", response.Response.ClimateState.SideMirrorHeaters, fullRefresh, typeof(bool));
								UpdateClimateStateSp(vehicle, "SpNameSuffixwiper_blade_heater", response.Response.ClimateState.WiperBladeHeater, fullRefresh, typeof(bool));
							}

							// Charge State
							if (response.Response.ChargeState != null)
							{
								// Charge fields are handled by UpdateChargeStateSp. Distance-like
								// values are converted first, while percentages, currents, voltage
								// and energy are passed as received.
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargingState", response.Response.ChargeState.ChargingState, fullRefresh, typeof(string));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargeLimitSoc", response.Response.ChargeState.ChargeLimitSoc, fullRefresh, typeof(byte));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargeLimitSocMin", response.Response.ChargeState.ChargeLimitSocMin, fullRefresh, typeof(byte));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargeLimitSocMax", response.Response.ChargeState.ChargeLimitSocMax, fullRefresh, typeof(byte));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargeLimitSocStd", response.Response.ChargeState.ChargeLimitSocStd, fullRefresh, typeof(byte));
								UpdateChargeStateSp(vehicle, "SpNameSuffixBatteryHeaterOn", response.Response.ChargeState.BatteryHeaterOn, fullRefresh, typeof(bool));
								UpdateChargeStateSp(vehicle, "SpNameSuffixBatteryNotEnoughtPowerToHeat", response.Response.ChargeState.NotEnoughPowerToHeat, fullRefresh, typeof(bool));
								UpdateChargeStateSp(vehicle, "SpNameSuffixMaxRangeChargeCounter", response.Response.ChargeState.MaxRangeChargeCounter, fullRefresh, typeof(ushort));
								UpdateChargeStateSp(vehicle, "SpNameSuffixFastChargerPresent", response.Response.ChargeState.FastChargerPresent, fullRefresh, typeof(bool));
								UpdateChargeStateSp(vehicle, "SpNameSuffixFastChargerType", response.Response.ChargeState.FastChargerType, fullRefresh, typeof(string));
								// The battery ranges and ChargeMilesAdded values below are
								// converted with the same helper as the odometer, so all distances
								// reach the shared properties in one unit.
								UpdateChargeStateSp(vehicle, "SpNameSuffixBatteryRange", ConvertToMilesOrKilometers(response.Response.ChargeState.BatteryRange), fullRefresh, typeof(float));
								UpdateChargeStateSp(vehicle, "SpNameSuffixEstimatedBatteryRange", ConvertToMilesOrKilometers(response.Response.ChargeState.EstBatteryRange), fullRefresh, typeof(float));
								UpdateChargeStateSp(vehicle, "SpNameSuffixIdealBatteryRange", ConvertToMilesOrKilometers(response.Response.ChargeState.IdealBatteryRange), fullRefresh, typeof(float));
								UpdateChargeStateSp(vehicle, "SpNameSuffixBatteryLevel", response.Response.ChargeState.BatteryLevel, fullRefresh, typeof(byte));
								UpdateChargeStateSp(vehicle, "SpNameSuffixUsableBatteryLevel", response.Response.ChargeState.UsableBatteryLevel, fullRefresh, typeof(byte));
								UpdateChargeStateSp(vehicle, "SpNameSuffixBatteryCurrent", response.Response.ChargeState.ChargerActualCurrent, fullRefresh, typeof(float));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargeEnegrgyAdded", response.Response.ChargeState.ChargeEnergyAdded, fullRefresh, typeof(float));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargeMilesAddedRated", ConvertToMilesOrKilometers(response.Response.ChargeState.ChargeMilesAddedRated), fullRefresh, typeof(float));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargeMilesAddedIdeal", ConvertToMilesOrKilometers(response.Response.ChargeState.ChargeMilesAddedIdeal), fullRefresh, typeof(float));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargerVoltage", response.Response.ChargeState.ChargerVoltage, fullRefresh, typeof(ushort));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargerPilotCurrent", response.Response.ChargeState.ChargerPilotCurrent, fullRefresh, typeof(float));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargerActualCurrent", response.Response.ChargeState.ChargerActualCurrent, fullRefresh, typeof(float));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargerPower", response.Response.ChargeState.ChargerPower, fullRefresh, typeof(float));
								UpdateChargeStateSp(vehicle, "SpNameSuffixTimeToFullCharge", response.Response.ChargeState.TimeToFullCharge, fullRefresh, typeof(float));
								UpdateChargeStateSp(vehicle, "SpNameSuffixTripCharging", response.Response.ChargeState.TripCharging, fullRefresh, typeof(bool));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargeRate", ConvertToMilesOrKilometers(response.Response.ChargeState.ChargeRate), fullRefresh, typeof(float));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargeDoorOpen", response.Response.ChargeState.ChargePortDoorOpen, fullRefresh, typeof(bool));
								UpdateChargeStateSp(vehicle, "SpNameSuffixScheduledChargingStartTime", response.Response.ChargeState.ScheduledChargingStartTime, fullRefresh, typeof(object));
								UpdateChargeStateSp(vehicle, "SpNameSuffixScheduledChargingPending", response.Response.ChargeState.ScheduledChargingPending, fullRefresh, typeof(bool));
								UpdateChargeStateSp(vehicle, "SpNameSuffixUserChargeEnableRequest", response.Response.ChargeState.UserChargeEnableRequest, fullRefresh, typeof(object));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargerPhases", response.Response.ChargeState.ChargerPhases, fullRefresh, typeof(ushort));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargePortLatch", response.Response.ChargeState.ChargePortLatch, fullRefresh, typeof(string));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargeCurrentRequest", response.Response.ChargeState.ChargeCurrentRequest, fullRefresh, typeof(float));
								UpdateChargeStateSp(vehicle, "SpNameSuffixChargeCurrentRequestMax", response.Response.ChargeState.ChargeCurrentRequestMax, fullRefresh, typeof(float));
								UpdateChargeStateSp(vehicle, "SpNameSuffixcharge_port_cold_weather_mode", response.Response.ChargeState.ChargePortColdWeatherMode, fullRefresh, typeof(bool));
								UpdateChargeStateSp(vehicle, "SpNameSuffixconn_charge_cable", response.Response.ChargeState.ConnChargeCable, fullRefresh, typeof(string));
								UpdateChargeStateSp(vehicle, "SpNameSuffixfast_charger_brand", response.Response.ChargeState.FastChargerBrand, fullRefresh, typeof(string));
								UpdateChargeStateSp(vehicle, "SpNameSuffixminutes_to_full_charge", response.Response.ChargeState.MinutesToFullCharge, fullRefresh, typeof(ushort));
							}

							// Vehicle Config
							if (response.Response.VehicleConfig != null)
							{
								// Config fields go through UpdateVehicleConfigSp with the same
								// flag. They are handed on after every successful data request,
								// not only on full refreshes.
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixcan_accept_navigation_requests", response.Response.VehicleConfig.CanAcceptNavigationRequests, fullRefresh, typeof(bool));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixcan_actuate_trunks", response.Response.VehicleConfig.CanActuateTrunks, fullRefresh, typeof(bool));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixcar_type", response.Response.VehicleConfig.CarType, fullRefresh, typeof(string));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixcar_special_type", response.Response.VehicleConfig.CarSpecialType, fullRefresh, typeof(string));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixcharge_port_type", response.Response.VehicleConfig.ChargePortType, fullRefresh, typeof(string));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixeu_vehicle", response.Response.VehicleConfig.EuVehicle, fullRefresh, typeof(bool));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixexterior_color", response.Response.VehicleConfig.ExteriorColor, fullRefresh, typeof(string));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixhas_air_suspension", response.Response.VehicleConfig.HasAirSuspension, fullRefresh, typeof(bool));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixhas_ludicrous_mode", response.Response.VehicleConfig.HasLudicrousMode, fullRefresh, typeof(bool));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixkey_version", response.Response.VehicleConfig.KeyVersion, fullRefresh, typeof(byte));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixmotorized_charge_port", response.Response.VehicleConfig.MotorizedChargePort, fullRefresh, typeof(bool));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixplg", response.Response.VehicleConfig.Plg, fullRefresh, typeof(bool));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixrear_seat_heaters", response.Response.VehicleConfig.RearSeatHeaters, fullRefresh, typeof(byte));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixrear_seat_type", response.Response.VehicleConfig.RearSeatType, fullRefresh, typeof(string));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixrighthanddrive", response.Response.VehicleConfig.Rhd, fullRefresh, typeof(bool));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixroof_color", response.Response.VehicleConfig.RoofColor, fullRefresh, typeof(string));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixseat_type", response.Response.VehicleConfig.SeatType, fullRefresh, typeof(string));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixspoiler_type", response.Response.VehicleConfig.SpoilerType, fullRefresh, typeof(string));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixthird_row_seats", response.Response.VehicleConfig.ThirdRowSeats, fullRefresh, typeof(string));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixuse_range_badging", response.Response.VehicleConfig.UseRangeBadging, fullRefresh, typeof(bool));
								UpdateVehicleConfigSp(vehicle, "SpNameSuffixwheel_type", response.Response.VehicleConfig.WheelType, fullRefresh, typeof(string));
							}
						}
						else
						{
							// Reached when the call succeeded but produced no object, or an object
							// whose Response is null. Nothing is updated for this vehicle.
							PrintMessageToDebugSp("GetVehicleData() request succeed - but got empty response. " + httpResponse);
						}
					}
					else
					{
						// A failed data request for one vehicle is logged, and the loop moves on
						// to the next configured vehicle. Unlike the list request, this path
						// attempts no token refresh.
						PrintMessageToDebugSp("GetVehicleData() request failed. Error = " + error + " \r\nResponse = " + httpResponse);
						// The error text here comes from GetVehicleData, so the wake-up hint can
						// appear twice for one vehicle when both requests report it unavailable.
						if (error.Contains("vehicle unavailable"))
						{
							PrintMessageToDebugSp("Try to wake up the car using the wake up command from the app or the data point.");
						}
					}
				}
			}
		}
		#endregion
	}
}
