/*
 * Builds this component's table of shared properties, all registered under the component's own
 * GetID. It walks the channel, group, scene and sensor dictionaries in turn and adds a set of
 * named entries for each object. Each name comes from a HelperFunctions call that takes the object
 * and a suffix key. Entries are added in one of two forms. One form passes no single type, a list
 * of accepted types and a handler, so that a received value is routed to that handler. The other
 * form passes a single value type and no handler. Scenes are handled after groups, and their names
 * are built with the group dictionary passed in as well.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.ZigbeeLightLink;
using System;

namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink
{
	/// <summary>
	/// Implementation of a component with all its attributes and callbacks
	/// </summary>
	public partial class ZigbeeLightLinkComponent : SydefenComponent
	{
		/// <summary>
		/// Registers every dynamic shared property for the devices held in the four dictionaries.
		/// It adds nothing for an object whose dictionary is empty. It only adds entries and
		/// removes none. The handlers passed in are bound to this instance, so a value received on
		/// any of these names runs the matching SPHandler_ method of this component.
		/// </summary>
		public override void InitDynamicProperties()
		{
            // The inherited registration runs first, so the properties from the base class exist
            // before the device-specific ones are appended. If this call is left out, those base
            // entries are never registered.
            base.InitDynamicProperties();

			// Each lamp channel always gets the same eight on/off, reachability and descriptive
			// entries. Lamp type and colour support then decide how many more it gets.
			foreach (ZigbeeLightLinkChannel zigbeeLightLinkChannel in _Property_Channels.Values)
			{
				// This is the command side of on/off. No single value type is given. Instead, bool
				// is the only accepted input type, and SPHandler_OnOffReceived is the callback for
				// incoming values. The three trailing arguments are the same null, false, false
				// used by every command entry in this method.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixOnOff"), null, new Type[] { typeof(bool) }, SPHandler_OnOffReceived, null, false, false);
				// This is the status side of on/off. It is declared with a plain bool type and no
				// handler, so nothing in this method reacts to writes on it.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixOnOffStatus"), typeof(bool), null, null, null);
				// Reachability is typed as DataPointBooleanValue rather than the plain bool used
				// by OnOffStatus, so a consumer must expect the wrapper type here.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixLampStateReachable"), typeof(DataPointBooleanValue), null, null, null);
				// These five entries are string-typed and carry only descriptive data for the
				// lamp: type, manufacturer, model, software version and unique id. None of them
				// has a handler.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixLampType"), typeof(string), null, null, null);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixManufacturerName"), typeof(string), null, null, null);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixModelId"), typeof(string), null, null, null);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixSwVersion"), typeof(string), null, null, null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixUniqueId"), typeof(string), null, null, null);
                // The comparison is an exact, case-sensitive string match in C#. Only a LampType
                // of exactly "On/Off plug-in unit" skips the block. Any other text, including null
                // or a different casing, gets the dimming entries. A plug-in unit ends with 8
                // entries, a non-colour lamp with 19, and a colour lamp with 29.
                if (zigbeeLightLinkChannel.LampType != "On/Off plug-in unit")
                {
                    // Brightness commands accept only byte, so the incoming value range is 0 to
                    // 255.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixBrightness"), null, new Type[] { typeof(byte) }, SPHandler_BrightnessReceived, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixBrightnessStatus"), typeof(byte), null, null, null);
                    // Colour temperature is exchanged as DataPoint2OctetUnsignedValue in both
                    // directions, for the command and for the status. Its handler name is used as
                    // it stands.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixColorTemperature"), null, new Type[] { typeof(DataPoint2OctetUnsignedValue) }, SPHandler_ColorTemperaturepReceived, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixColorTemperatureStatus"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                    // The ten hue, saturation and RGB entries are added only for channels whose
                    // SupportColor flag is set. A non-colour, non-plug-in lamp still gets
                    // brightness, colour temperature, state, alert and colour-loop entries.
                    if (zigbeeLightLinkChannel.SupportColor)
                    {
                        // Hue is the only colour command typed as ushort, so its range is 0 to
                        // 65535. Saturation, red, green and blue are byte, with a range of 0 to
                        // 255.
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixHue"), null, new Type[] { typeof(ushort) }, SPHandler_HueReceived, null, false, false);
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixSatturation"), null, new Type[] { typeof(byte) }, SPHandler_SaturationReceived, null, false, false);
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixRed"), null, new Type[] { typeof(byte) }, SPHandler_RedReceived, null, false, false);
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixGreen"), null, new Type[] { typeof(byte) }, SPHandler_GreenReceived, null, false, false);
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixBlue"), null, new Type[] { typeof(byte) }, SPHandler_BlueReceived, null, false, false);
                        // These are the status counterparts of the five colour commands above, and
                        // they use the same value types. Each command and its status are separate
                        // names, so writing a command does not by itself fill the status.
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixHueStatus"), typeof(ushort), null, null, null);
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixSatturationStatus"), typeof(byte), null, null, null );
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixRedStatus"), typeof(byte), null, null, null);
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixGreenStatus"), typeof(byte), null, null, null);
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixBlueStatus"), typeof(byte), null, null, null);
                    }

                    // Three string-typed state entries report the alert, last effect and colour
                    // mode. They are registered only for lamps that are not plug-in units.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixStateAlert"), typeof(string), null, null, null);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixStateLastEffect"), typeof(string), null, null, null);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixStateColorMode"), typeof(string), null, null, null);


                    // Alert commands accept either a DataPointBooleanValue or a plain bool. This
                    // is the only lamp command form that lists two accepted types. None, Select
                    // and LSelect each have their own handler.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixAlertNone"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, SPHandler_LightAlertNoneReceived, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixAlertSelect"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, SPHandler_LightAlertSelectReceived, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixAlertLSelect"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, SPHandler_LightAlertLSelectReceived, null, false, false);

                    // The colour-loop effect command accepts the same two boolean types as the
                    // alerts. It is registered for every non-plug-in lamp, whether or not
                    // SupportColor is set.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetLampSpName(zigbeeLightLinkChannel, "SpNameSuffixEffectColorloop"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, SPHandler_LightEffectColorloopReceived, null, false, false);
                }
			}

			// Unlike channels, every group gets the full set of 29 entries with no condition.
			// Colour, hue and RGB entries appear even for groups whose lamps might not support
			// colour.
			foreach (ZigbeeLightLinkGroup zigbeeLightLinkGroup in _Property_Groups.Values)
			{
				// The group command entries mirror the lamp commands in value types, with bool,
				// byte, ushort and DataPoint2OctetUnsignedValue. They route to the SPHandler_Group
				// handlers instead.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixOnOff"), null, new Type[] { typeof(bool) }, SPHandler_GroupOnOffReceived, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixBrightness"), null, new Type[] { typeof(byte) }, SPHandler_GroupBrightnessReceived, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixHue"), null, new Type[] { typeof(ushort) }, SPHandler_GroupHueReceived, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixSatturation"), null, new Type[] { typeof(byte) }, SPHandler_GroupSaturationReceived, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixRed"), null, new Type[] { typeof(byte) }, SPHandler_GroupRedReceived, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixGreen"), null, new Type[] { typeof(byte) }, SPHandler_GroupGreenReceived, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixBlue"), null, new Type[] { typeof(byte) }, SPHandler_GroupBlueReceived, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixColorTemperature"), null, new Type[] { typeof(DataPoint2OctetUnsignedValue) }, SPHandler_GroupColorTemperatureReceived, null, false, false);

				// Each group command is paired here with a status entry of the same value type.
				// Writing a command does not by itself update these entries.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixOnOffStatus"), typeof(bool), null, null, null);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixBrightnessStatus"), typeof(byte), null, null, null);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixHueStatus"), typeof(ushort), null, null, null);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixSatturationStatus"), typeof(byte), null, null, null);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixRedStatus"), typeof(byte), null, null, null);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixGreenStatus"), typeof(byte), null, null, null);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixBlueStatus"), typeof(byte), null, null, null);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixColorTemperatureStatus"), typeof(DataPoint2OctetUnsignedValue), null, null, null);

				// The group state strings take the same suffix keys as the lamp ones. They are
				// built through GetGroupSpName rather than GetLampSpName.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixStateAlert"), typeof(string), null, null, null);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixStateLastEffect"), typeof(string), null, null, null);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixStateColorMode"), typeof(string), null, null, null);


				// The group alerts are registered in the order LSelect, None, Select, which
				// differs from the lamp block. Each accepts either DataPointBooleanValue or bool.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixAlertLSelect"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, SPHandler_GroupAlertLSelectReceived, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixAlertNone"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, SPHandler_GroupAlertNoneReceived, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixAlertSelect"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, SPHandler_GroupAlertSelectReceived, null, false, false);

				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup, "SpNameSuffixEffectColorloop"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, SPHandler_GroupEffectColorloopReceived, null, false, false);

				// These six group description entries have no handler: name, member lights, type,
				// active scene, and two light-state flags.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup,"SpNameSuffixGroupName"),typeof(string), null, null, null);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup,"SpNameSuffixGroupLights"), typeof(string), null, null, null);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup,"SpNameSuffixGroupType"), typeof(string), null, null, null);
				// The active scene is typed as int, unlike the string-typed name, lights and type
				// entries above it.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup,"SpNameSuffixGroupActiveScene"), typeof(int), null, null, null);
				// AllLightsOn and AnyLightOn are separate bool entries, so a group with some but
				// not all lights on can report false and true at the same time.
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup,"SpNameSuffixGroupAllLightsOn"), typeof(bool), null, null, null);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetGroupSpName(zigbeeLightLinkGroup,"SpNameSuffixGroupAnyLightOn"), typeof(bool), null, null, null);
			}

            // Every scene contributes exactly two entries, a call command and an active flag. The
            // group dictionary is passed to the name helper, so it is read here after the group
            // entries have been added.
            foreach (ZigbeeLightLinkScene zigbeeLightLinkScene in _Property_Scenes.Values)
            {
                // The scene call declares object as its only accepted type, which is the broadest
                // type available. So no restriction is placed on the written value's type at this
                // point, and SPHandler_SceneCall receives whatever arrives.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSceneSpName(zigbeeLightLinkScene, "SpNameSuffixSceneCall", _Property_Groups), null, new Type[] { typeof(object) }, SPHandler_SceneCall, null, false, false);
                // The active flag is a plain bool status with no handler, registered once per
                // scene.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSceneSpName(zigbeeLightLinkScene, "SpNameSuffixSceneActive", _Property_Groups), typeof(bool), null, null, null);
            }

			// The sensor type is tested through a single if/else chain, so at most one branch adds
			// type-specific entries for a sensor. A type that matches no branch gets none here,
			// though it may still get the four descriptive entries further down.
			foreach (ZigbeeLightLinkSensor zigbeeLightLinkSensor in _Property_Sensors.Values)
            {
				// The tap switch gets four button entries, all DataPointBooleanValue and none with
				// a handler.
				if(zigbeeLightLinkSensor.SensorType == SensorTypes.PhillipsHueTapSwitch)
				{
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "TapButton1"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "TapButton2"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "TapButton3"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "TapButton4"), typeof(DataPointBooleanValue), null, null, null);
				}
				else if(zigbeeLightLinkSensor.SensorType == SensorTypes.PhillipsHueDimmSwitch)
                {
					// The dimmer switch gets eleven entries. Most are DataPointBooleanValue.
					// Battery uses DataPoint8BitUnsignedValue and the dimming entry uses
					// DataPoint3BitControlledValue.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorDimmswitchOnShortReleased"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorDimmswitchOffShortReleased"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorDimmswitchOnLongReleased"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorDimmswitchOffLongReleased"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "DimmSwitchButtonIncrease"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "DimmSwitchButtonDecrease"), typeof(DataPointBooleanValue), null, null, null);
					// Battery is the only unsigned 8-bit data point registered for any sensor in
					// this method.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "DimmSwitchBattery"), typeof(DataPoint8BitUnsignedValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_Switch"), typeof(DataPointBooleanValue), null, null, null);
					// The dimming output is a DataPoint3BitControlledValue rather than a boolean,
					// so it carries more than an on/off state.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_Dimm"), typeof(DataPoint3BitControlledValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_MoveUpDown"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_StopAngle"), typeof(DataPointBooleanValue), null, null, null);
				}
				else if(zigbeeLightLinkSensor.SensorType == SensorTypes.ZGPSwitch)
				{
					// Buttons and switches are counted from 1 through each count inclusive, and
					// that pair is passed to the name helper. If either count is zero or negative,
					// the loop body never runs and no per-button entries exist.
					for(int i = 1; i <= zigbeeLightLinkSensor.NumberOfButtons; i++)
					{
						// Each button and switch pair gets 21 entries. For example,
						// NumberOfButtons 4 with NumberOfSwitchesPerButton 2 gives 8 pairs, and 8
						// × 21 makes 168 entries for that one sensor.
						for(int j = 1; j <= zigbeeLightLinkSensor.NumberOfSwitchesPerButton; j++)
						{
							// This overload of GetSensorSpName also takes the button index i and
							// the switch index j. These let each pair produce its own names for
							// the same suffix key.
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_InitialPress", i, j), typeof(DataPointBooleanValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_Hold", i, j), typeof(DataPointBooleanValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_ReleaseAfterPress", i, j), typeof(DataPointBooleanValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_ReleaseAfterhold", i, j), typeof(DataPointBooleanValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_DoublePress", i, j), typeof(DataPointBooleanValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_TripplePress", i, j), typeof(DataPointBooleanValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_QuadruplePress", i, j), typeof(DataPointBooleanValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_Shake", i, j), typeof(DataPointBooleanValue), null, null, null);

							// Drop, tilt and many-press are three more boolean event entries in
							// the same per-pair set.
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_Drop", i, j), typeof(DataPointBooleanValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_Tilt", i, j), typeof(DataPointBooleanValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_ManyPress", i, j), typeof(DataPointBooleanValue), null, null, null);

							// The remaining ten entries per pair cover toggle, long-press, on/off,
							// dimming, move and stop events. All are boolean except DimmUp and
							// DimmDown.
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_ShortPressedToggle", i, j), typeof(DataPointBooleanValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_LongPressActive", i, j), typeof(DataPointBooleanValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_SwitchOn", i, j), typeof(DataPointBooleanValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_SwitchOff", i, j), typeof(DataPointBooleanValue), null, null, null);
							// DimmUp and DimmDown use DataPoint3BitControlledValue, matching the
							// dimming entry of the dimmer switch branch.
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_DimmUp", i, j), typeof(DataPoint3BitControlledValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_DimmDown", i, j), typeof(DataPoint3BitControlledValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_MoveUp", i, j), typeof(DataPointBooleanValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_MoveDown", i, j), typeof(DataPointBooleanValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_StopAngleUp", i, j), typeof(DataPointBooleanValue), null, null, null);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaSwitch_StopAngleDown", i, j), typeof(DataPointBooleanValue), null, null, null);
						}
					}
				}
				else if(zigbeeLightLinkSensor.SensorType == SensorTypes.Alarm)
				{
					// Alarm sensors get three boolean entries: the alarm itself, low battery and
					// the tampered flag.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaAlarm_Alarm"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaAlarm_LowBat"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaAlarm_Tampared"), typeof(DataPointBooleanValue), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.CarbonMonoxide)
				{
					// Carbon-monoxide sensors repeat the alarm, low-battery and tampered trio
					// under their own suffix keys.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaCarbonMonixide_Alarm"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaCarbonMonixide_LowBat"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaCarbonMonixide_Tampared"), typeof(DataPointBooleanValue), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.Consumption)
				{
					// Consumption and power are plain Double values, not data-point wrappers.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaConsumption_Consumption"), typeof(Double), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaConsumption_Power"), typeof(Double), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.Fire)
				{
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaFire_Fire"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaFire_LowBat"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaFire_Tampared"), typeof(DataPointBooleanValue), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.Humidity)
                {
					// Humidity sensors register a single Double entry.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZha_Humidity_Humidity"), typeof(Double), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.LightLevel)
				{
					// The light-level branch mixes two boolean flags for dark and daylight with
					// two Double readings for level and lux.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaLightLevel_Dark"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaLightLevel_Daylight"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaLightLevel_Level"), typeof(Double), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaLightLevel_Lux"), typeof(Double), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.OpenClose)
				{
					// Open/close sensors register one boolean entry.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaOpenClose_Open"), typeof(DataPointBooleanValue), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.Power)
				{
					// Power sensors register current, power and voltage as three Double entries.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaPower_Current"), typeof(Double), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaPower_Power"), typeof(Double), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaPower_Voltage"), typeof(Double), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.Presence)
				{
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaPresence_Presence"), typeof(DataPointBooleanValue), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.Pressure)
				{
					// Pressure sensors register one Double entry under the suffix key as written.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaPreassure_Pressure"), typeof(Double), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.Temperature)
				{
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaTemperature_Temperature"), typeof(Double), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.Thermostat)
				{
					// Thermostats combine two boolean entries, on and window-open, with two Double
					// entries for temperature and valve.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaThermostat_On"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaThermostat_Temperature"), typeof(Double), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaThermostat_Valve"), typeof(Double), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaThermostat_WindowOpen"), typeof(DataPointBooleanValue), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.Vibration)
				{
					// Vibration sensors get five Double readings, three orientation axes, tilt
					// angle and strength, plus one boolean vibration flag.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaVibration_OrientationX"), typeof(Double), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaVibration_OrientationY"), typeof(Double), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaVibration_OrientationZ"), typeof(Double), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaVibration_TiltAngle"), typeof(Double), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaVibration_Vibration"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaVibration_VibrationStrength"), typeof(Double), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.Water)
				{
					// Water sensors register low battery, tampered and water as three boolean
					// entries.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaWater_LowBat"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaWater_Tampared"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorZhaWater_Water"), typeof(DataPointBooleanValue), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.Daylight)
				{
					// The daylight branch is the only one to use DateTime, which it uses for
					// sunrise and sunset, alongside two boolean flags.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorDaylight_Dark"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorDaylight_Daylight"), typeof(DataPointBooleanValue), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorDaylight_Sunrise"), typeof(DateTime), null, null, null);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorDaylight_Sunset"), typeof(DateTime), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.CLIPFlag)
				{
					// The CLIP sensor types each add one entry. Flag, open/close and presence are
					// boolean, humidity and temperature are Double, and status and button event
					// are Int32.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorCLIP_Flag"), typeof(DataPointBooleanValue), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.CLIPSwitch)
				{
					// The CLIP switch status is an Int32, not a boolean, so it can carry values
					// other than on and off.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorCLIP_Status"), typeof(Int32), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.CLIPHumidity)
				{
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorCLIP_Humidity"), typeof(Double), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.CLIPOpenClose)
				{
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorCLIP_OpenClose"), typeof(DataPointBooleanValue), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.CLIPPresence)
				{
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorCLIP_Presence"), typeof(DataPointBooleanValue), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.CLIPGenericSwitch)
				{
					// The CLIP generic switch reports its button event as an Int32 code.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorCLIP_ButtonEvent"), typeof(Int32), null, null, null);
				}
				else if (zigbeeLightLinkSensor.SensorType == SensorTypes.CLIPTemperature)
				{
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSensorCLIP_Temperature"), typeof(Double), null, null, null);
				}
                // This check sits outside the if/else chain. Every sensor whose type is not the
                // enum's zero value gets these four string entries, including types that had no
                // branch above. A sensor with the zero value gets none of them.
                if (zigbeeLightLinkSensor.SensorType != default(SensorTypes))
                {
                    // These reuse the same suffix keys as the lamp descriptive entries. They are
                    // built through GetSensorSpName, so the names come from the sensor rather than
                    // from a lamp.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixManufacturerName"), typeof(String), null, null, null);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixModelId"), typeof(String), null, null, null);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixSwVersion"), typeof(String), null, null, null);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSensorSpName(zigbeeLightLinkSensor, "SpNameSuffixUniqueId"), typeof(String), null, null, null);
                }
            }

		}
	}
}
