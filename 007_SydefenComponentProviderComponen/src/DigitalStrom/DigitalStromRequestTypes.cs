/*
 * Request kinds the DigitalStrom component distinguishes: calling, saving and undoing scenes at
 * apartment, zone, group or device scope, stepping and switching devices, setting values, and
 * metering reads.
 */
namespace Sydefen.ComponentProvider.Components.DigitalStrom
{
	public enum DigitalStromRequestTypes
	{
		/// <summary>
		/// Members have implicit values counted from 0, so inserting a member shifts every later
		/// value.
		/// </summary>
		APPARTMENT_CALL_SCENE,
		ZONE_CALL_SCENE,
		GROUP_CALL_SCENE,
		DEVICE_CALL_SCENE,
		APPARTMENT_SAVE_SCENE,
		ZONE_SAVE_SCENE,
		GROUP_SAVE_SCENE,
		DEVICE_SAVE_SCENE,

		DEVICE_INCREASE,
		DEVICE_DECREASE,

		DEVICE_TURN_ON,
		DEVICE_TURN_OFF,

		DEVICE_SET_VALUE,
		DEVICE_SET_ANGLE,
		GROUP_SET_VALUE,
		ZONE_SET_VALUE,

		ZONE_SET_TEMP_CONTROL_VALUE,

		METERING_GET_ENERGY,
		METERING_GET_CONSUMPTION,

		DEVICE_GET_VALUE,

		APPARTMENT_UNDO_SCENE,
		ZONE_UNDO_SCENE,
		GROUP_UNDO_SCENE,
		DEVICE_UNDO_SCENE,

		/// <summary>
		/// From here on the members use mixed-case names instead of the upper-case style above.
		/// </summary>
		SystemState_Set,
		UserDefinedAction_Call,
		UserDefinedState_Set,
		ZoneGroupSensorSetValue
	}
}
