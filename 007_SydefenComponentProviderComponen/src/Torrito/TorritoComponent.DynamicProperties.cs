/*
 * Registers the shared properties for every device channel of this component.
 * InitDynamicProperties runs the base initialisation, then FillChannelMap, then walks
 * `_Property_Channels.Values`. Each channel gets a fixed block of typed state properties. It also
 * gets action properties, but only for the actions the channel reports through SupportsAction.
 * Every property is registered under GetID with a name that HelperFunctions builds from the
 * channel's DeviceTypeRaw, its Name and a suffix key. Plain state entries give a value type and
 * leave the handler slot null. Action entries leave the value type null and instead give a
 * one-element parameter-type array and an SPHandler_ callback.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Torrito;
using System;

namespace Sydefen.ComponentProvider.Components.Torrito
{
	public partial class TorritoComponent : SydefenComponent
	{
		/// <summary>
		/// Builds the whole dynamic property set at initialisation time. The channel-specific
		/// registrations come after the base ones, and they depend on the channel map being filled
		/// first.
		/// </summary>
		public override void InitDynamicProperties()
		{
			// The base class registers its own properties first, so the channel properties below
			// are added on top of whatever the base set up.
			base.InitDynamicProperties();
			// Fills `_Property_Channels`, which the loop below reads. If this call were moved
			// after the loop, or the map came back empty, no channel properties would be
			// registered at all.
			FillChannelMap();
			// Each iteration registers one channel's full set. All of its names share the same
			// DeviceTypeRaw and Name inputs, and only the suffix key (and, further down, an index
			// or id) differs from property to property.
			foreach (TorritoChannel value in _Property_Channels.Values)
			{
				// Identity block with a fixed mix of types: device name, fab number, tech type,
				// software ids and both com-module entries are string, while fab index and
				// material number are int. A reader or writer of these properties has to use the
				// type registered here.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixDeviceName"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixFabNumber"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixFabIndex"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixTechType"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixMatNumber"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixSwIds"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixComModuleTechType"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixComModuleVersion"), typeof(string), null, null, null, false, false);
				// The program id is registered as a raw/localized pair, and both halves are
				// string. The other Raw entries that follow (status, program type, phase,
				// temperatures, steps) are typed int.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateProgramIdRaw"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateProgramIdLocalized"), typeof(string), null, null, null, false, false);
				// The status is exposed three ways: an int raw value, a localized string, and the
				// separate bool properties registered next.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatusRaw"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatusLocalized"), typeof(string), null, null, null, false, false);
				// One bool property per named status suffix, from Status1_Off through
				// Status255_NotConnected, registered in the order listed. Adding or removing a
				// status here changes the property set of every channel.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus1_Off"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus2_On"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus3_Programmed"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus4_ProgrammedWaitForStart"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus5_Running"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus6_Pause"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus7_EndProgrammed"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus8_Failure"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus9_ProgramInterrupted"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus10_Idle"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus11_RinseHold"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus12_Service"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus13_Superfreezing"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus14_Supercooling"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus15_Superheating"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus146_SuperfreezingSupercooling"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStatus255_NotConnected"), typeof(bool), null, null, null, false, false);
				// Program type and program phase follow the same pattern as status: an int raw
				// value plus a localized string.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateProgramTypeRaw"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateProgramTypeLocalized"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateProgramPhaseRaw"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateProgramPhaseLocalized"), typeof(string), null, null, null, false, false);
				// Remaining and elapsed time are each registered twice, once as a TimeSpan and
				// once as an int TotalMinutes value. The start time is a DateTime and has no
				// minutes counterpart.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateRemainingTime"), typeof(TimeSpan), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateRemainingTimeTotalMinutes"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateStartTime"), typeof(DateTime), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateEllapsedTime"), typeof(TimeSpan), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateEllapsedTimeTotalMinutes"), typeof(int), null, null, null, false, false);
				// Three target-temperature slots, numbered 1 to 3, each with an int raw value, a
				// localized string and a unit string. That is nine properties per channel, and the
				// count stays the same whatever the channel's device type.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTargetTemperature1Raw"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTargetTemperature1Localized"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTargetTemperature1Unit"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTargetTemperature2Raw"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTargetTemperature2Localized"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTargetTemperature2Unit"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTargetTemperature3Raw"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTargetTemperature3Localized"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTargetTemperature3Unit"), typeof(string), null, null, null, false, false);
				// The current temperatures mirror the target block: slots 1 to 3, each with raw
				// int, localized string and unit string, for another nine properties.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTemperature1Raw"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTemperature1Localized"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTemperature1Unit"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTemperature2Raw"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTemperature2Localized"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTemperature2Unit"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTemperature3Raw"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTemperature3Localized"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateTemperature3Unit"), typeof(string), null, null, null, false, false);
				// Signal flags (info, failure, door), remote flags (control, smart grid, mobile
				// start) and device light are all plain bool state properties.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateSignalInfo"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateSignalFailure"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateSignalDoor"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateRemoteControl"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateRemoteSmartGrid"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateRemoteMobileStart"), typeof(bool), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateDeviceLight"), typeof(bool), null, null, null, false, false);
				// Spinning speed carries raw, localized and unit entries. The drying and
				// ventilation steps that follow have only raw and localized, with no unit
				// property.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateSpinningSpeedRaw"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateSpinningSpeedLocalized"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateSpinningSpeedUnit"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateDryingStepRaw"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateDryingStepLocalized"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateVentilationStepRaw"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateVentilationStepLocalized"), typeof(string), null, null, null, false, false);
				// Battery level is registered as byte, unlike the other numeric state values,
				// which use int or float.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateBatteryLevel"), typeof(byte), null, null, null, false, false);
				// Eco feedback gives water and energy consumption each as a unit string plus an
				// int value. The two forecast properties are float.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionUnit"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateEcoFeedbackCurrentWaterConsumptionValue"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionUnit"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateEcoFeedbackCurrentEnergyConsumptionValue"), typeof(int), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateEcoFeedbackWaterForecast"), typeof(float), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStateEcoFeedbackEnergyForecast"), typeof(float), null, null, null, false, false);
				// Plate steps use the indexed overload of GetSpNameFromChannelName, with i running
				// from 0 to 4. That gives 5 × 2 = 10 properties, added to the 77 single
				// registrations above, for 87 unconditional state properties per channel.
				for (int i = 0; i < 5; i++)
				{
					// Index i is passed to the name builder, so each plate step gets its own raw
					// int property alongside the localized string on the next line.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStatePlateStepRaw", i), typeof(int), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "SpNameSuffixStatePlateStepLocalized", i), typeof(string), null, null, null, false, false);
				}
				// From here on, every block runs only when the channel supports that action, so a
				// channel without it never gets those names. Each block has the same shape: a
				// callable property bound to an SPHandler_ callback, plus an
				// Available/NotAvailable bool pair. The suffix keys here all start with
				// "<Actions>#".
				if (value.SupportsAction(Actions.DeviceName))
				{
					// The value type is null and the parameter array holds string, so this entry
					// routes a string argument to SPHandler_SetDeviceName rather than storing a
					// value.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionDeviceName"), null, new Type[1] { typeof(string) }, SPHandler_SetDeviceName, null, false, false);
					// The Available and NotAvailable flags are registered as two separate bools,
					// not as one value.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionSetDeviceNameAvailable"), typeof(bool), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionSetDeviceNameNotAvailable"), typeof(bool), null, null, null, false, false);
				}
				if (value.SupportsAction(Actions.Power))
				{
					// Power takes a single bool argument, handled by SPHandler_Power, and comes
					// with its own Available/NotAvailable pair.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionPower"), null, new Type[1] { typeof(bool) }, SPHandler_Power, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionPowerAvailable"), typeof(bool), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionPowerNotAvailable"), typeof(bool), null, null, null, false, false);
				}
				if (value.SupportsAction(Actions.Light))
				{
					// Light has the same shape as power: one bool parameter, handled by
					// SPHandler_Light, plus the availability pair.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionLight"), null, new Type[1] { typeof(bool) }, SPHandler_Light, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionLightAvailable"), typeof(bool), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionLightNotAvailable"), typeof(bool), null, null, null, false, false);
				}
				if (value.SupportsAction(Actions.Ventilation))
				{
					// This generic ventilation entry takes an int and goes to
					// SPHandler_VentilationGeneric. The per-step entries that follow use a
					// different handler.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionVentilation"), null, new Type[1] { typeof(int) }, SPHandler_VentilationGeneric, null, false, false);
					// Adds one extra property per value in ActionsVentilationSteps. For example,
					// steps {1, 2, 3} give three per-step properties, which with the generic entry
					// and the availability pair makes six registrations. An empty list leaves just
					// the generic entry and the pair.
					foreach (int actionsVentilationStep in value.ActionsVentilationSteps)
					{
						// The step value goes into the name through GetVentilationChannelName, not
						// into the parameter. Here the parameter type is object, and every step
						// property shares SPHandler_Ventilation.
						SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVentilationChannelName(value.DeviceTypeRaw, value.Name, actionsVentilationStep), null, new Type[1] { typeof(object) }, SPHandler_Ventilation, null, false, false);
					}
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionVentilationAvailable"), typeof(bool), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionVentilationNotAvailable"), typeof(bool), null, null, null, false, false);
				}
				if (value.SupportsAction(Actions.Process))
				{
					// The process action follows the ventilation pattern: a generic int entry
					// handled by SPHandler_ProcessActionGeneric, then one object-typed entry per
					// id.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionProcess"), null, new Type[1] { typeof(int) }, SPHandler_ProcessActionGeneric, null, false, false);
					// Each id in ActionsProcessActions becomes its own property, named by
					// GetProcessActionSpNameFromChannelName and handled by
					// SPHandler_ProcessAction. Repeated ids are passed to AddSharedProperty as
					// they appear in the list.
					foreach (int actionsProcessAction in value.ActionsProcessActions)
					{
						SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetProcessActionSpNameFromChannelName(value.DeviceTypeRaw, value.Name, actionsProcessAction), null, new Type[1] { typeof(object) }, SPHandler_ProcessAction, null, false, false);
					}
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionProcessAvailable"), typeof(bool), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionProcessNotAvailable"), typeof(bool), null, null, null, false, false);
				}
				if (value.SupportsAction(Actions.ProgramID))
				{
					// These program suffix keys are spelled "SpNameSuffixActionPogram…". Any code
					// that looks these properties up by name must use exactly the same string.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionPogram"), null, new Type[1] { typeof(int) }, SPHandler_SetProramIdGeneric, null, false, false);
					// One object-typed property per entry in ActionsProgramId, named through
					// GetProgramIdSpNameFromChannelName and bound to SPHandler_SetProgramId, next
					// to the int-typed generic entry.
					foreach (int actionsProgramId in value.ActionsProgramId)
					{
						SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetProgramIdSpNameFromChannelName(value.DeviceTypeRaw, value.Name, actionsProgramId), null, new Type[1] { typeof(object) }, SPHandler_SetProgramId, null, false, false);
					}
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionPogramAvailable"), typeof(bool), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionPogramNotAvailable"), typeof(bool), null, null, null, false, false);
				}
				if (value.SupportsAction(Actions.TargetTemperature))
				{
					// Target temperature is split across three callables: zone (int), temperature
					// (int) and a trigger (object), each with its own handler.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionTargetTemperatureZone"), null, new Type[1] { typeof(int) }, SPHandler_SetTargetTemperatureZone, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTemp"), null, new Type[1] { typeof(int) }, SPHandler_SetTargetTemperatureTemp, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTrigger"), null, new Type[1] { typeof(object) }, SPHandler_SetTargetTemperatureTrigger, null, false, false);
					// Only the trigger has an Available/NotAvailable pair here. The zone and
					// temperature entries have no availability flags of their own.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTriggerAvailable"), typeof(bool), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTriggerNotAvailable"), typeof(bool), null, null, null, false, false);
				}
				if (value.SupportsAction(Actions.StartTime))
				{
					// Start time has the same three-part shape as target temperature: hour and
					// minute each take an int through their own handlers, and a separate
					// object-typed trigger carries the availability pair below.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionStartTimeHour"), null, new Type[1] { typeof(int) }, SPHandler_StartTimeHour, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionStartTimeMinute"), null, new Type[1] { typeof(int) }, SPHandler_StartTimeMinute, null, false, false);
					// The trigger's parameter type is object, and it is handled by
					// SPHandler_StartTimeTrigger, separately from the hour and minute handlers.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionStartTimeTrigger"), null, new Type[1] { typeof(object) }, SPHandler_StartTimeTrigger, null, false, false);
					// These are the last registrations for the channel; the loop then moves on to
					// the next entry in `_Property_Channels`.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionStartTimeTriggerAvailable"), typeof(bool), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(value.DeviceTypeRaw, value.Name, "<Actions>#SpNameSuffixActionStartTimeTriggerNotAvailable"), typeof(bool), null, null, null, false, false);
				}
			}
		}
	}
}
