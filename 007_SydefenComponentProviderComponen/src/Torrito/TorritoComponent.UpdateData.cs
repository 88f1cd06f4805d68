/*
 * Polls a device backend for the current state of every device and publishes each field to shared
 * properties, then polls which actions each configured channel supports. Device state arrives as a
 * dictionary keyed by device id, and each id is matched to the first configured channel with the
 * same DeviceId. Each field is converted and looked up as a shared property whose name is built
 * from the channel's raw device type, its name and a suffix key; it is sent only when the
 * channel's ValueChanged check, keyed by that suffix, returns true. Exceptions are caught per
 * device, so other devices keep updating. A second pass runs for every channel, sends paired
 * Available/NotAvailable values with no change filter, and forwards raw response text to the
 * responses output.
 */
using Sydefen.ComponentUtils.Torrito;
using Sydefen.ComponentUtils.Torrito.DevicesResponse;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Torrito;
using System;
using System.Collections.Generic;
using System.Net;
using Sydefen.ComponentUtils.Torrito.SupportedActionsResponse;

namespace Sydefen.ComponentProvider.Components.Torrito
{
	public partial class TorritoComponent : SydefenComponent
	{
		/// <summary>
		/// Runs one polling cycle in two passes: device state first, then supported actions for
		/// each channel. Both passes need _torrito; when it is null the method returns without
		/// logging or sending anything. Results leave the method only through SendValue calls on
		/// shared properties and outputs, not through a return value.
		/// </summary>
		private void UpdateData()
		{
			// Filled by GetDevices and then reused as the out target of every GetSupportedActions
			// call, so once the actions loop has run it holds only the last channel's response
			// text.
			string response;
			Dictionary<string, DevicesResponse> devices;
			HttpStatusCode responseStatusCode;

			// With no client object nothing is polled, no error is logged and the connection-state
			// output keeps whatever it last received.
			if (_torrito != null)
			{
				// GetDevices reports success through its return value. The out dictionary is read
				// only on this branch, and the status code is used only when the call fails.
				if (_torrito.GetDevices(out response, out devices, out responseStatusCode))
				{
					// Only success is recorded at this point; this method has no path that sets
					// the flag to false. The null-conditional call skips the send when the
					// connection-state output is not bound.
					_Connected = true;
					_spOutConnectionState?.SendValue(_Connected);

					// Logged once per successful fetch and before any device is processed, so it
					// does not mean that every device's fields were published without error.
					PrintMessageToDebugSp("State update done.", false, true);

					// Update all
					foreach (var deviceId in devices.Keys)
					{
						// Linear search over every channel for each device id: with 4 devices and
						// 5 channels that is up to 20 comparisons per cycle. A device id that
						// matches no channel is skipped silently, and nothing is logged for it.
						TorritoChannel foundChannel = null;

						// Find Channel
						foreach (var channel in _Property_Channels.Values)
						{
							if (channel.DeviceId.Equals(deviceId))
							{
								// break keeps the first matching channel in enumeration order; any
								// later channel with the same DeviceId receives no state updates
								// from this loop.
								foundChannel = channel;
								break;
							}
						}

						// Channel found
						if (foundChannel != null)
						{
							// All fields of one device are published inside this try. An exception
							// from a missing nested object, a numeric conversion or an invalid
							// clock time stops that device's remaining fields only. Fields already
							// sent before the failure stay sent, and the loop continues with the
							// next device id.
							try
							{
								// Update plain connected devices data
								SharedProperty prop;
								// Typed object so that strings, numbers, TimeSpan, DateTime, bool
								// and null can all pass through the same ValueChanged and
								// SendValue calls.
								object val;

								// DeviceName
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixDeviceName"));
								// Most fields use the same steps: build the property name from the
								// raw device type, the channel name and a suffix string, then pass
								// that same suffix string as the key to ValueChanged. Because &&
								// short-circuits, ValueChanged is called only when the property
								// lookup found something.
								val = devices[deviceId].Ident.DeviceName;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixDeviceName", val))
								{
									// The value is forwarded exactly as read, with no conversion,
									// and a null value is sent as null.
									prop.SendValue(val);
								}

								// DeviceIdentLabel_FabNumber
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixFabNumber"));
								val = devices[deviceId].Ident.DeviceIdentLabel.FabNumber;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixFabNumber", val))
								{
									prop.SendValue(val);
								}

								// DeviceIdentLabel_FabIndex
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixFabIndex"));
								val = devices[deviceId].Ident.DeviceIdentLabel.FabIndex;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixFabIndex", val))
								{
									prop.SendValue(val);
								}

								// DeviceIdentLabel_TechType
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixTechType"));
								val = devices[deviceId].Ident.DeviceIdentLabel.TechType;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixTechType", val))
								{
									prop.SendValue(val);
								}

								// DeviceIdentLabel_MatNumber
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixMatNumber"));
								val = devices[deviceId].Ident.DeviceIdentLabel.MatNumber;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixMatNumber", val))
								{
									prop.SendValue(val);
								}

								// DeviceIdentLabel_Swids
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixSwIds"));
								// Software ids are joined into a single semicolon-separated
								// string: ids 101, 202 and 303 give "101;202;303". A null Swids
								// list gives "", so the property still receives a string rather
								// than null.
								string swIdString = "";
								if (devices[deviceId].Ident.DeviceIdentLabel.Swids != null)
								{
									foreach (var swId in devices[deviceId].Ident.DeviceIdentLabel.Swids)
									{
										// The separator is added before every id except the first,
										// and the first id is detected by the string still being
										// empty.
										if (swIdString != "")
										{
											swIdString += ";";
										}

										swIdString += swId.ToString();
									}
								}
								// The joined string becomes one value, so ValueChanged compares
								// the whole text; the same ids in a different order produce a
								// different string.
								val = swIdString;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixSwIds", val))
								{
									prop.SendValue(val);
								}

								// XkmIdentLabel_TechType
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixComModuleTechType"));
								// XkmIdentLabel and DeviceIdentLabel are dereferenced without a
								// null check, unlike Swids. If either is missing, the
								// NullReferenceException ends this device's update in the catch
								// below.
								val = devices[deviceId].Ident.XkmIdentLabel.TechType;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixComModuleTechType", val))
								{
									prop.SendValue(val);
								}

								// XkmIdentLabel_ReleaseVersion
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixComModuleVersion"));
								val = devices[deviceId].Ident.XkmIdentLabel.ReleaseVersion;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixComModuleVersion", val))
								{
									prop.SendValue(val);
								}

								// State_ProgramId_Raw
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateProgramIdRaw"));
								// Raw and localized forms of the same field are published under
								// separate suffix keys, so each one is change-tested and sent
								// independently.
								val = devices[deviceId].State.ProgramId.ValueRaw;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateProgramIdRaw", val))
								{
									prop.SendValue(val);
								}

								// State_ProgramId_Localized
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateProgramIdLocalized"));
								val = devices[deviceId].State.ProgramId.ValueLocalized;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateProgramIdLocalized", val))
								{
									prop.SendValue(val);
								}

								// State_State_VALUE
								val = devices[deviceId].State.Status.ValueRaw;
								// Here the change test comes before any property lookup and uses
								// only the raw status key. The raw property and all the
								// single-flag properties below are therefore re-sent together, and
								// only when the raw status differs. Each missing property is
								// skipped on its own.
								if (foundChannel.ValueChanged("SpNameSuffixStateStatusRaw", val))
								{
									// Raw value
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatusRaw"));
									if (prop != null)
									{
										prop.SendValue(val);
									}

									// Convert.ToInt16 throws if the raw value cannot be converted
									// or does not fit in a short; the catch then skips the rest of
									// this device. The short result is widened to int for the
									// comparisons below.
									int valInt = Convert.ToInt16(val);

									// Single Flags
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus1_Off"));
									// Each flag property receives true exactly when the status
									// equals its one enum member. A status that matches none of
									// the listed members sends false to every flag.
									if (prop != null)
									{
										// The enum member is cast to short and the status was
										// converted to short, so each comparison is numeric and
										// the enum's underlying type does not affect it.
										prop.SendValue(valInt.Equals((short)EStateStatus.Off));
									}
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus2_On"));
									if (prop != null)
									{
										prop.SendValue(valInt.Equals((short)EStateStatus.On));
									}
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus3_Programmed"));
									if (prop != null)
									{
										prop.SendValue(valInt.Equals((short)EStateStatus.Programmed));
									}
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus4_ProgrammedWaitForStart"));
									if (prop != null)
									{
										prop.SendValue(valInt.Equals((short)EStateStatus.ProgammedWaitingToStart));
									}
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus5_Running"));
									if (prop != null)
									{
										prop.SendValue(valInt.Equals((short)EStateStatus.Running));
									}
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus6_Pause"));
									if (prop != null)
									{
										prop.SendValue(valInt.Equals((short)EStateStatus.Pause));
									}
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus7_EndProgrammed"));
									if (prop != null)
									{
										prop.SendValue(valInt.Equals((short)EStateStatus.ProgramEnded));
									}
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus8_Failure"));
									if (prop != null)
									{
										prop.SendValue(valInt.Equals((short)EStateStatus.Failure));
									}
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus9_ProgramInterrupted"));
									if (prop != null)
									{
										prop.SendValue(valInt.Equals((short)EStateStatus.ProgramInterrupted));
									}
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus10_Idle"));
									if (prop != null)
									{
										prop.SendValue(valInt.Equals((short)EStateStatus.Idle));
									}
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus11_RinseHold"));
									if (prop != null)
									{
										prop.SendValue(valInt.Equals((short)EStateStatus.RinseHold));
									}
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus12_Service"));
									if (prop != null)
									{
										prop.SendValue(valInt.Equals((short)EStateStatus.Service));
									}
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus13_Superfreezing"));
									if (prop != null)
									{
										prop.SendValue(valInt.Equals((short)EStateStatus.Superfreezing));
									}
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus14_Supercooling"));
									if (prop != null)
									{
										prop.SendValue(valInt.Equals((short)EStateStatus.Supercooling));
									}
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus15_Superheating"));
									if (prop != null)
									{
										prop.SendValue(valInt.Equals((short)EStateStatus.Superheating));
									}
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus146_SuperfreezingSupercooling"));
									if (prop != null)
									{
										prop.SendValue(valInt.Equals((short)EStateStatus.SuperfreezingandSupercooling));
									}
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatus255_NotConnected"));
									if (prop != null)
									{
										// This is the last flag inside the gate. The localized
										// status below is tested under its own key, outside the
										// gate.
										prop.SendValue(valInt.Equals((short)EStateStatus.NotConnected));
									}
								}

								// Status_Localized
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStatusLocalized"));
								// Back to the usual order of lookup first, then change test,
								// independent of whether the raw status changed in this cycle.
								val = devices[deviceId].State.Status.ValueLocalized;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateStatusLocalized", val))
								{
									prop.SendValue(val);
								}

								// ProgramType_Raw
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateProgramTypeRaw"));
								val = devices[deviceId].State.ProgramType.ValueRaw;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateProgramTypeRaw", val))
								{
									prop.SendValue(val);
								}

								// ProgramType_Localized
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateProgramTypeLocalized"));
								val = devices[deviceId].State.ProgramType.ValueLocalized;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateProgramTypeLocalized", val))
								{
									prop.SendValue(val);
								}

								// State_ProgramPhase_Raw
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateProgramPhaseRaw"));
								val = devices[deviceId].State.ProgramPhase.ValueRaw;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateProgramPhaseRaw", val))
								{
									prop.SendValue(val);
								}

								// State_ProgramPhase_Localized
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateProgramPhaseLocalized"));
								val = devices[deviceId].State.ProgramPhase.ValueLocalized;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateProgramPhaseLocalized", val))
								{
									prop.SendValue(val);
								}

								// State_RemainingTime
								val = null;
								// Time fields arrive as a two-element array read as hours then
								// minutes. A null array or any other length publishes null. For
								// [1, 45] the value becomes a TimeSpan of 1:45:00.
								if (devices[deviceId].State.RemainingTime != null && devices[deviceId].State.RemainingTime.Length == 2)
								{
									int hour = (Int32)devices[deviceId].State.RemainingTime[0];
									int minute = (Int32)devices[deviceId].State.RemainingTime[1];

									// The TimeSpan constructor carries minutes past 59 into hours
									// instead of rejecting them, so [0, 90] also gives 1:30:00.
									TimeSpan time = new TimeSpan(0, hour, minute, 0);
									val = time;
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateRemainingTime"));
								// The gate still checks the property before calling ValueChanged,
								// even though the value was computed before the lookup.
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateRemainingTime", val))
								{
									prop.SendValue(val);
								}

								// State_RemainingTime_TotalMinutes
								if (val != null && val.GetType() == typeof(TimeSpan))
								{
									// Derived from the TimeSpan just published rather than from
									// the raw array, so it is null whenever that TimeSpan was
									// null. A span of 1:45:00 gives 105.0, a double.
									TimeSpan timeSpan = (TimeSpan)val;
									val = timeSpan.TotalMinutes;
								}
								else
								{
									val = null;
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateRemainingTimeTotalMinutes"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateRemainingTimeTotalMinutes", val))
								{
									prop.SendValue(val);
								}

								// State_StartTime
								val = null;
								// The start time also comes as [hour, minute], but it is turned
								// into an absolute local DateTime rather than a duration.
								if (devices[deviceId].State.StartTime != null && devices[deviceId].State.StartTime.Length == 2)
								{
									int hour = (Int32)devices[deviceId].State.StartTime[0];
									int minute = (Int32)devices[deviceId].State.StartTime[1];
									// DateTime.Now is read once, so the date parts and the
									// comparison below use the same instant.
									DateTime now = DateTime.Now;
									// The DateTime constructor throws when the hour is outside 0
									// to 23 or the minute is outside 0 to 59, which ends this
									// device's update in the catch.
									DateTime time = new DateTime(now.Year, now.Month, now.Day, hour, minute, 0);

									// A clock time later than the current moment is moved to the
									// previous day. With now at 08:00, [22, 15] becomes yesterday
									// 22:15, while [7, 5] stays today at 07:05, and a time equal
									// to now stays today. The result is stable across midnight: at
									// 23:59 on day D and at 00:01 on day D+1, [22, 15] resolves to
									// 22:15 on day D both times.
									if (time > now)
									{
										time = time.AddDays(-1);
									}

									// Unlike the two durations, no total-minutes value is derived
									// from this DateTime.
									val = time;
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateStartTime"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateStartTime", val))
								{
									prop.SendValue(val);
								}

								// State_ElapsedTime
								val = null;
								// Same hours-and-minutes conversion as remaining time. [0, 50]
								// gives 0:50:00 here and 50.0 in the total-minutes property below.
								if (devices[deviceId].State.ElapsedTime != null && devices[deviceId].State.ElapsedTime.Length == 2)
								{
									int hour = (Int32)devices[deviceId].State.ElapsedTime[0];
									int minute = (Int32)devices[deviceId].State.ElapsedTime[1];

									TimeSpan time = new TimeSpan(0, hour, minute, 0);

									val = time;
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateEllapsedTime"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateEllapsedTime", val))
								{
									prop.SendValue(val);
								}

								// State_ElapsedTime_TotalMinutes
								if (val != null && val.GetType() == typeof(TimeSpan))
								{
									// As with remaining time, the total minutes are taken from the
									// TimeSpan just built, and a null span gives null.
									TimeSpan timeSpan = (TimeSpan)val;
									val = timeSpan.TotalMinutes;
								}
								else
								{
									val = null;
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateEllapsedTimeTotalMinutes"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateEllapsedTimeTotalMinutes", val))
								{
									prop.SendValue(val);
								}

								// State_TargetTemperature
								object val1;
								// Up to three temperature entries are flattened into numbered raw,
								// localized and unit locals, one set per entry.
								object val2;
								object val3;
								object val1Localized;
								object val2Localized;
								object val3Localized;
								object unit1;
								object unit2;
								object unit3;

								// Every local starts as null, so an entry missing from the array
								// publishes null instead of being left out.
								val1 = null;
								val2 = null;
								val3 = null;
								val1Localized = null;
								val2Localized = null;
								val3Localized = null;
								unit1 = null;
								unit2 = null;
								unit3 = null;
								if (devices[deviceId].State.TargetTemperature != null)
								{
									// Each entry is read only if the array is long enough. An
									// array of two entries leaves the third set null, and entries
									// past the third are ignored.
									if (devices[deviceId].State.TargetTemperature.Length > 0)
									{
										// A raw value of -32768, the smallest short, is not
										// scaled; the raw property then receives null.
										if (devices[deviceId].State.TargetTemperature[0].ValueRaw != -32768)
										{
											// The integer is cast to float before dividing by 100,
											// so fractions are kept: 2150 becomes 21.5 and -1800
											// becomes -18.
											val1 = (float)devices[deviceId].State.TargetTemperature[0].ValueRaw / 100;
										}

										// The localized text and the unit are taken from the entry
										// even when its raw value was left null.
										val1Localized = devices[deviceId].State.TargetTemperature[0].ValueLocalized;
										unit1 = devices[deviceId].State.TargetTemperature[0].Unit;
									}
									if (devices[deviceId].State.TargetTemperature.Length > 1)
									{
										if (devices[deviceId].State.TargetTemperature[1].ValueRaw != -32768)
										{
											val2 = (float)devices[deviceId].State.TargetTemperature[1].ValueRaw / 100;
										}

										val2Localized = devices[deviceId].State.TargetTemperature[1].ValueLocalized;
										unit2 = devices[deviceId].State.TargetTemperature[1].Unit;
									}
									if (devices[deviceId].State.TargetTemperature.Length > 2)
									{
										if (devices[deviceId].State.TargetTemperature[2].ValueRaw != -32768)
										{
											val3 = (float)devices[deviceId].State.TargetTemperature[2].ValueRaw / 100;
										}

										val3Localized = devices[deviceId].State.TargetTemperature[2].ValueLocalized;
										unit3 = devices[deviceId].State.TargetTemperature[2].Unit;
									}
								}
								// The nine values (raw, localized and unit for entries one to
								// three) each have their own property and change key, and null
								// goes through the same test as any other value.
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTargetTemperature1Raw"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTargetTemperature1Raw", val1))
								{
									prop.SendValue(val1);
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTargetTemperature1Localized"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTargetTemperature1Localized", val1Localized))
								{
									prop.SendValue(val1Localized);
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTargetTemperature1Unit"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTargetTemperature1Unit", unit1))
								{
									prop.SendValue(unit1);
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTargetTemperature2Raw"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTargetTemperature2Raw", val2))
								{
									prop.SendValue(val2);
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTargetTemperature2Localized"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTargetTemperature2Localized", val2Localized))
								{
									prop.SendValue(val2Localized);
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTargetTemperature2Unit"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTargetTemperature2Unit", unit2))
								{
									prop.SendValue(unit2);
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTargetTemperature3Raw"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTargetTemperature3Raw", val3))
								{
									prop.SendValue(val3);
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTargetTemperature3Localized"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTargetTemperature3Localized", val3Localized))
								{
									prop.SendValue(val3Localized);
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTargetTemperature3Unit"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTargetTemperature3Unit", unit3))
								{
									prop.SendValue(unit3);
								}

								// State_Temperature
								val1 = null;
								// The same nine locals are reset before they are reused for the
								// current temperature. Without this reset, a missing
								// current-temperature entry would publish the target-temperature
								// value left over from above.
								val2 = null;
								val3 = null;
								val1Localized = null;
								val2Localized = null;
								val3Localized = null;
								unit1 = null;
								unit2 = null;
								unit3 = null;
								// Same handling as the target temperature: at most three entries,
								// -32768 leaves the raw value null, and every other raw value is
								// divided by 100 as a float.
								if (devices[deviceId].State.Temperature != null)
								{
									if (devices[deviceId].State.Temperature.Length > 0)
									{
										if (devices[deviceId].State.Temperature[0].ValueRaw != -32768)
										{
											val1 = (float)devices[deviceId].State.Temperature[0].ValueRaw / 100;
										}

										val1Localized = devices[deviceId].State.Temperature[0].ValueLocalized;
										unit1 = devices[deviceId].State.Temperature[0].Unit;
									}
									if (devices[deviceId].State.Temperature.Length > 1)
									{
										if (devices[deviceId].State.Temperature[1].ValueRaw != -32768)
										{
											val2 = (float)devices[deviceId].State.Temperature[1].ValueRaw / 100;
										}

										val2Localized = devices[deviceId].State.Temperature[1].ValueLocalized;
										unit2 = devices[deviceId].State.Temperature[1].Unit;
									}
									if (devices[deviceId].State.Temperature.Length > 2)
									{
										if (devices[deviceId].State.Temperature[2].ValueRaw != -32768)
										{
											val3 = (float)devices[deviceId].State.Temperature[2].ValueRaw / 100;
										}

										val3Localized = devices[deviceId].State.Temperature[2].ValueLocalized;
										unit3 = devices[deviceId].State.Temperature[2].Unit;
									}
								}
								// Current temperatures use their own suffix keys, so their change
								// tests are separate from the target-temperature keys.
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTemperature1Raw"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTemperature1Raw", val1))
								{
									prop.SendValue(val1);
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTemperature1Localized"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTemperature1Localized", val1Localized))
								{
									prop.SendValue(val1Localized);
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTemperature1Unit"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTemperature1Unit", unit1))
								{
									prop.SendValue(unit1);
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTemperature2Raw"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTemperature2Raw", val2))
								{
									prop.SendValue(val2);
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTemperature2Localized"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTemperature2Localized", val2Localized))
								{
									prop.SendValue(val2Localized);
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTemperature2Unit"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTemperature2Unit", unit2))
								{
									prop.SendValue(unit2);
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTemperature3Raw"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTemperature3Raw", val3))
								{
									prop.SendValue(val3);
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTemperature3Localized"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTemperature3Localized", val3Localized))
								{
									prop.SendValue(val3Localized);
								}
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateTemperature3Unit"));
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateTemperature3Unit", unit3))
								{
									prop.SendValue(unit3);
								}

								// State_SignalInfo
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateSignalInfo"));
								// The three signal fields are passed through unchanged, each under
								// its own key.
								val = devices[deviceId].State.SignalInfo;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateSignalInfo", val))
								{
									prop.SendValue(val);
								}

								// State_SignalFailure
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateSignalFailure"));
								val = devices[deviceId].State.SignalFailure;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateSignalFailure", val))
								{
									prop.SendValue(val);
								}

								// State_SignalDoor
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateSignalDoor"));
								val = devices[deviceId].State.SignalDoor;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateSignalDoor", val))
								{
									prop.SendValue(val);
								}

								// State_RemoteEnable_FullRemoteControl
								// State_RemoteEnable_SmartGrid
								// State_RemoteEnable_MobileStart
								if (devices[deviceId].State.RemoteEnable != null)
								{
									// When RemoteEnable is null, nothing at all is sent to these
									// three properties, not even null.
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateRemoteControl"));
									val = devices[deviceId].State.RemoteEnable.FullRemoteControl;
									if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateRemoteControl", val))
									{
										prop.SendValue(val);
									}

									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateRemoteSmartGrid"));
									val = devices[deviceId].State.RemoteEnable.SmartGrid;
									if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateRemoteSmartGrid", val))
									{
										prop.SendValue(val);
									}

									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateRemoteMobileStart"));
									val = devices[deviceId].State.RemoteEnable.MobileStart;
									if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateRemoteMobileStart", val))
									{
										prop.SendValue(val);
									}
								}

								// State_light
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateDeviceLight"));
								// Light is remapped: 0 sends null, 1 sends true, 2 sends false,
								// and any other number is sent as the raw value.
								val = devices[deviceId].State.Light;
								if (devices[deviceId].State.Light == 0)
								{
									val = null;
								}
								else if (devices[deviceId].State.Light == 1)
								{
									val = true;
								}
								else if (devices[deviceId].State.Light == 2)
								{
									val = false;
								}

								// The remapped value, not the raw number, is what ValueChanged
								// compares and what SendValue receives.
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateDeviceLight", val))
								{
									prop.SendValue(val);
								}

								// State_SpinningSpeed_Raw
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateSpinningSpeedRaw"));
								// SpinningSpeed, DryingStep and VentilationStep are read without
								// null checks. If one of them is missing, the exception skips
								// every later field of this device, including battery level, eco
								// feedback and plate steps.
								val = devices[deviceId].State.SpinningSpeed.ValueRaw;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateSpinningSpeedRaw", val))
								{
									prop.SendValue(val);
								}

								// State_SpinningSpeed_Localized
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateSpinningSpeedLocalized"));
								val = devices[deviceId].State.SpinningSpeed.ValueLocalized;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateSpinningSpeedLocalized", val))
								{
									prop.SendValue(val);
								}

								// State_SpinningSpeed_Unit
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateSpinningSpeedUnit"));
								val = devices[deviceId].State.SpinningSpeed.Unit;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateSpinningSpeedUnit", val))
								{
									prop.SendValue(val);
								}

								// State_DryingStep_Raw
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateDryingStepRaw"));
								val = devices[deviceId].State.DryingStep.ValueRaw;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateDryingStepRaw", val))
								{
									prop.SendValue(val);
								}

								// State_DryingStep_Localized
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateDryingStepLocalized"));
								val = devices[deviceId].State.DryingStep.ValueLocalized;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateDryingStepLocalized", val))
								{
									prop.SendValue(val);
								}

								// State_VentilationStep_Raw
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateVentilationStepRaw"));
								val = devices[deviceId].State.VentilationStep.ValueRaw;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateVentilationStepRaw", val))
								{
									prop.SendValue(val);
								}

								// State_VentilationStep_Localized
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateVentilationStepLocalized"));
								val = devices[deviceId].State.VentilationStep.ValueLocalized;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateVentilationStepLocalized", val))
								{
									prop.SendValue(val);
								}

								// State_batteryLevel
								prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateBatteryLevel"));
								// Battery level is passed through as read.
								val = devices[deviceId].State.BatteryLevel;
								if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateBatteryLevel", val))
								{
									prop.SendValue(val);
								}

								// State_EcoFeedbackState
								if (devices[deviceId].State.EcoFeedback != null)
								{
									// Each consumption block is published only when it is present,
									// and an absent block sends nothing to its unit and value
									// properties. The two forecasts below are sent whenever
									// EcoFeedback itself exists.
									if (devices[deviceId].State.EcoFeedback.CurrentWaterConsumption != null)
									{
										prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionUnit"));
										val = devices[deviceId].State.EcoFeedback.CurrentWaterConsumption.Unit;
										if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionUnit", val))
										{
											prop.SendValue(val);
										}

										prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionValue"));
										val = devices[deviceId].State.EcoFeedback.CurrentWaterConsumption.Value;
										if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionValue", val))
										{
											prop.SendValue(val);
										}
									}
									if (devices[deviceId].State.EcoFeedback.CurrentEnergyConsumption != null)
									{
										prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionUnit"));
										val = devices[deviceId].State.EcoFeedback.CurrentEnergyConsumption.Unit;
										if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionUnit", val))
										{
											prop.SendValue(val);
										}

										prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionValue"));
										val = devices[deviceId].State.EcoFeedback.CurrentEnergyConsumption.Value;
										if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionValue", val))
										{
											prop.SendValue(val);
										}
									}

									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateEcoFeedbackWaterForecast"));
									// The forecasts are passed through without conversion.
									val = devices[deviceId].State.EcoFeedback.Waterforecast;
									if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateEcoFeedbackWaterForecast", val))
									{
										prop.SendValue(val);
									}

									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStateEcoFeedbackEnergyForecast"));
									val = devices[deviceId].State.EcoFeedback.Energyforecast;
									if (prop != null && foundChannel.ValueChanged("SpNameSuffixStateEcoFeedbackEnergyForecast", val))
									{
										prop.SendValue(val);
									}
								}

								// State_PlateStep_Raw
								for (int i = 0; i < devices[deviceId].State.PlateStep.Length; i++)
								{
									// Plate steps are published per array index. The index is
									// passed to the name builder as an extra argument, and the
									// loop runs for however many entries arrive. A null PlateStep
									// array throws on Length and ends this device's update in the
									// catch.
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStatePlateStepRaw", i));
									val = devices[deviceId].State.PlateStep[i].ValueRaw;
									// The index is appended to the change key, so each plate is
									// tracked separately; plate 2's raw value uses the key
									// "SpNameSuffixStatePlateStepRaw2".
									if (prop != null && foundChannel.ValueChanged("SpNameSuffixStatePlateStepRaw" + i.ToString(), val))
									{
										prop.SendValue(val);
									}

									// State_PlateStep_Localized
									prop = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(foundChannel.DeviceTypeRaw, foundChannel.Name, "SpNameSuffixStatePlateStepLocalized", i));
									val = devices[deviceId].State.PlateStep[i].ValueLocalized;
									if (prop != null && foundChannel.ValueChanged("SpNameSuffixStatePlateStepLocalized" + i.ToString(), val))
									{
										prop.SendValue(val);
									}
								}
							}
							catch (Exception exc)
							{
								// Only the device id and the exception message are logged. The
								// loop then moves on to the next device id.
								PrintMessageToDebugSp("Exception updating status for device " + deviceId + ": " + exc.Message, true, false);
							}
						}
					}
				}
				else
				{
					// On failure the status code and the response text are logged. The per-device
					// loop is skipped, but the actions pass below still runs.
					PrintMessageToDebugSp(string.Format("Error reading device states. StatusCode was {0}, response was: {1}", responseStatusCode, response), true, false);
				}

				// The raw devices response text is forwarded whether GetDevices succeeded or
				// failed.
				_spOutResponses.SendValue(response);

				// Actions
				foreach (var channel in _Property_Channels.Values)
				{
					// Supported actions are requested for every configured channel, including
					// channels whose device was absent from the devices response and cycles where
					// that request failed.
					SupportedActionsResponse actions;

					// One request per channel per cycle; each call overwrites response and
					// responseStatusCode.
					if (_torrito.GetSupportedActions(channel.DeviceId, out response, out actions, out responseStatusCode))
					{
						// A successful call can still produce null actions. That case is logged as
						// an error instead of publishing any availability.
						if (actions == null)
						{
							PrintMessageToDebugSp(string.Format("Got empty actions response for device {0}.", channel.Name), true, false);
							// continue also skips the responses send at the end of the loop body,
							// so nothing is forwarded for this channel.
							continue;
						}

						// Set device name
						if (channel.SupportsAction(Actions.SetDeviceName))
						{
							// Each action is published only if the channel declares support for
							// it, and always as a pair of complementary properties. Unlike the
							// state pass, these values are sent on every cycle with no change
							// test. Their suffixes carry an "<Actions>#" prefix, unlike the state
							// suffixes.
							SharedProperty sp = null;

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionSetDeviceNameAvailable"));
							if (sp != null)
							{
								// DeviceName is a nullable bool and is sent as it is, so null
								// passes through unchanged.
								sp.SendValue(actions.DeviceName);
							}

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionSetDeviceNameNotAvailable"));
							if (sp != null)
							{
								// The negated property keeps null as null rather than turning it
								// into true. Otherwise true sends false and false sends true.
								bool? tmp = actions.DeviceName;
								if (tmp == null)
								{
									sp.SendValue(null);
								}
								else
								{
									sp.SendValue(!(bool)tmp);
								}
							}
						}

						// Turn on and off
						if (channel.SupportsAction(Actions.PowerOnOff))
						{
							// Power counts as available when either PowerOn or PowerOff is true,
							// and null counts as false for each. PowerOn null with PowerOff true
							// gives available true; both null gives available false.
							bool isAvailable = ((actions.PowerOn != null && (bool)actions.PowerOn) || (actions.PowerOff != null && (bool)actions.PowerOff)) ? true : false;
							SharedProperty sp = null;

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPowerAvailable"));
							if (sp != null)
							{
								sp.SendValue(isAvailable);
							}

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPowerNotAvailable"));
							if (sp != null)
							{
								// The NotAvailable property always receives the negation, so the
								// pair never carries the same value.
								sp.SendValue(!isAvailable);
							}
						}

						// Light
						if (channel.SupportsAction(Actions.Light))
						{
							SharedProperty sp = null;

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionLightAvailable"));
							if (sp != null)
							{
								// Light is available when the actions' Light array has at least
								// one entry; an empty array sends false here and true to the
								// complementary property.
								sp.SendValue(actions.Light.Length > 0 ? true : false);
							}

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionLightNotAvailable"));
							if (sp != null)
							{
								sp.SendValue(actions.Light.Length > 0 ? false : true);
							}
						}

						// Ventilation
						if (channel.SupportsAction(Actions.Ventilation))
						{
							SharedProperty sp = null;

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionVentilationAvailable"));
							if (sp != null)
							{
								// Ventilation, process, program, target temperature and start time
								// all follow the light rule: available when the matching array is
								// not empty, and the second property receives the opposite value.
								sp.SendValue(actions.VentilationStep.Length > 0 ? true : false);
							}

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionVentilationNotAvailable"));
							if (sp != null)
							{
								sp.SendValue(actions.VentilationStep.Length > 0 ? false : true);
							}
						}

						// Process
						if (channel.SupportsAction(Actions.Processaction))
						{
							SharedProperty sp = null;

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionProcessAvailable"));
							if (sp != null)
							{
								sp.SendValue(actions.ProcessAction.Length > 0 ? true : false);
							}

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionProcessNotAvailable"));
							if (sp != null)
							{
								sp.SendValue(actions.ProcessAction.Length > 0 ? false : true);
							}
						}

						// ProgramId
						if (channel.SupportsAction(Actions.ProgramId))
						{
							SharedProperty sp = null;

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPogramAvailable"));
							if (sp != null)
							{
								sp.SendValue(actions.ProgramId.Length > 0 ? true : false);
							}

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPogramNotAvailable"));
							if (sp != null)
							{
								sp.SendValue(actions.ProgramId.Length > 0 ? false : true);
							}
						}

						// TargetTemperature
						if (channel.SupportsAction(Actions.TargetTemperature))
						{
							SharedProperty sp = null;

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTriggerAvailable"));
							if (sp != null)
							{
								sp.SendValue(actions.TargetTemperature.Length > 0 ? true : false);
							}

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTriggerNotAvailable"));
							if (sp != null)
							{
								sp.SendValue(actions.TargetTemperature.Length > 0 ? false : true);
							}
						}

						// StartTime
						if (channel.SupportsAction(Actions.StartTime))
						{
							SharedProperty sp = null;

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionStartTimeTriggerAvailable"));
							if (sp != null)
							{
								sp.SendValue(actions.StartTime.Length > 0 ? true : false);
							}

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionStartTimeTriggerNotAvailable"));
							if (sp != null)
							{
								sp.SendValue(actions.StartTime.Length > 0 ? false : true);
							}
						}
					}
					else
					{
						// On failure the channel name, status code and response text are logged,
						// and execution falls through to forward that response.
						PrintMessageToDebugSp(string.Format("Error reading available actions for device {0}. StatusCode was {1}, response was: {2}", channel.Name, responseStatusCode, response), true, false);
					}

					// After the devices response, the output receives one response per channel in
					// channel enumeration order, except for channels skipped because their actions
					// were null.
					_spOutResponses.SendValue(response);
				}
			}
		}
	}
}
