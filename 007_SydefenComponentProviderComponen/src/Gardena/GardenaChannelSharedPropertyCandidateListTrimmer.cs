/*
 * Keeps the shared properties in a bag, and their copies on the network, in step with a freshly
 * built channel list. Trim first deletes the properties of channels that vanished. It then has
 * CompareListsAndUpdateEqualSharedProperties copy matched channels into the old objects, rename
 * their properties when a channel's name changed, and collect the channels that are new. Each new
 * channel then gets the properties its abilities or device type call for, with command properties
 * bound to the receive handlers passed in, and joins oldList. Every property name is built by
 * HelperFunctions from the channel name, a property key and the device type, so creating, renaming
 * and removing must pass the same three inputs. oldList is the state carried from one call to the
 * next, and Trim changes it in place.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Sydefen.Definitions;
using Sydefen.Definitions.Gardena;
using Sydefen.Utils;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Common;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.ComponentProvider.Components.Gardena
{
	/// <summary>
	/// Holds no fields and only static methods. Everything it reads or changes comes in as
	/// arguments: the two candidate lists, the property bag and the communication facade. A run
	/// therefore depends only on what the caller hands in and on what the previous run left in
	/// oldList and the bag.
	/// </summary>
	public class GardenaChannelSharedPropertyCandidateListTrimmer
	{
		/// <summary>
		/// The order of the steps matters. Removal of vanished channels runs first, then matching
		/// and renaming, then creation of new ones. Each handler is bound only to the command
		/// property of its own ability, and a handler not needed by any new channel is never used.
		/// </summary>
		public static void Trim( 
			GetComponentIDDelegate							delcompid, 
			ISharedPropertyBag								spbag, 
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandlerWateringOverride, 
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandlerWateringCancelOverride,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandlerMowerParkUntilNextNotice,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandlerMowerParkUntilNextTimer,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandlerMowerStartOverrideTimer,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandlerMowerResumeSchedule, 
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandlerMeassureAmbientTemperature, 
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandlerMeassureLight, 
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandlerMeassureSoilHumidity, 
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandlerMeassureSoilTemperature,

			ISharedPropertyCandidateList					newList,
			ISharedPropertyCandidateList					oldList,
			IComponentCommunicationFacade					cfac
			)
		{
			// Starts empty on every call. CompareListsAndUpdateEqualSharedProperties fills it with
			// channels found in newList but not in oldList. The creation loop below then gives
			// each of them its properties and adds it to oldList.
			List<ISharedPropertyCandidate>					NewCandidates = new List<ISharedPropertyCandidate>();
			// Filled here with old channels that newList no longer has. This happens before
			// oldList is touched, so the scan below sees the list exactly as the previous run left
			// it.
			List<ISharedPropertyCandidate>					RemoveCandidates = new List<ISharedPropertyCandidate>();

			// Channels gone from the new list lose their properties first, before a kept channel can take over their names.
			IEnumerator					removedCandidates = oldList.GetSharedPropertyCandidateListEnumerator();
			// This pass only collects. The removals run in a separate loop, so oldList is never
			// changed while this enumerator is still walking it.
			while( removedCandidates.MoveNext() )
			{
				// The enumerator is the non-generic IEnumerator, so Current is an object and must
				// be cast. Every entry of oldList has to be an ISharedPropertyCandidate, or the
				// cast throws here.
				ISharedPropertyCandidate				removedCandidate = (ISharedPropertyCandidate)removedCandidates.Current;
				// A null from newList.GetCandidate marks an old channel with no counterpart. For
				// example, if oldList holds channels A, B and C and newList holds A and C, only B
				// is collected.
				if( newList.GetCandidate( removedCandidate ) == null )
				{
					RemoveCandidates.Add( removedCandidate );
				}
			}

			// Each ability block below handles one group of properties, and a channel with several
			// abilities goes through every block that matches. A channel with CommonProperties and
			// Radio, for instance, makes 7 + 6 = 13 RemoveSp calls.
			foreach( ISharedPropertyCandidate candidate in RemoveCandidates )
			{
				// The cast requires every collected candidate to be this channel type. Any other
				// type throws InvalidCastException and stops Trim part way, and removals already
				// done for earlier channels stay done.
				GardenaChannel						channel = (GardenaChannel)candidate;

				// Each name is built here with the same helper, key and device type that the
				// creation loop uses. If a key differs from the one used at creation, the real
				// property stays in the bag and on the network, and RemoveSp only logs that the
				// built name was not found.
				if( channel.Abilities.Contains( Abilities.CommonProperties ) )
				{
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "DevInfo_Category", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "DevInfo_LastTimeOnline", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "DevInfo_Manucaturer", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "DevInfo_Product", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "DevInfo_Serial", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "DevInfo_Sgtin", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "DevInfo_Version", channel.DeviceType ) );
				}
				// Gateway has just two string properties and no timestamp companions, so it makes
				// two removals.
				if( channel.Abilities.Contains( Abilities.Gateway ) )
				{
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Gateway_Ip", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Gateway_TimeZone", channel.DeviceType ) );
				}
				// Each battery value has a timestamp companion, whose name
				// GetSpTimestampNameFromChannelName builds from the same key. Both must go, which
				// makes four removals: two values and two timestamps.
				if( channel.Abilities.Contains( Abilities.PowerSupplyBattery ) )
				{
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Battery_Level", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Battery_Status", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Battery_Level", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Battery_Status", channel.DeviceType ) );
				}
				// Removes three radio values and their three timestamp companions.
				if( channel.Abilities.Contains( Abilities.Radio ) )
				{
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Radio_ConnectionState", channel.DeviceType )	);
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Radio_Quality", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Radio_State", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Radio_ConnectionState", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Radio_Quality", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Radio_State", channel.DeviceType ) );
				}
				// Besides the two values and their timestamps, the sensor's command property is
				// removed too, and the receive handler bound to it goes with it. That makes five
				// calls.
				if( channel.Abilities.Contains( Abilities.AmbientTemperatureSensator ) )
				{
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "AmbientTempSens_FrostWarning", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "AmbientTempSens_Temperature", channel.DeviceType ) );
					// A command property is built only with GetSpNameFromChannelName and has no
					// timestamp companion, so none is removed for it.
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Command_MeassureAmbientTemperature", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "AmbientTempSens_FrostWarning", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "AmbientTempSens_Temperature", channel.DeviceType ) );
				}
				// Removes one value, its timestamp and the measure command, which makes three
				// calls. The soil humidity and light blocks below follow the same pattern.
				if( channel.Abilities.Contains( Abilities.SoilTemperatureSensator ) )
				{
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "SoilTempSens_Temperature", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Command_MeassureSoilTemperature", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "SoilTempSens_Temperature", channel.DeviceType ) );
				}
				// Removes the humidity value, its timestamp and the measure command bound to the
				// soil humidity handler.
				if( channel.Abilities.Contains( Abilities.SoilHumiditySensator ) )
				{
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "SoilHumSens_Humidity", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Command_MeassureSoilHumidity", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "SoilHumSens_Humidity", channel.DeviceType ) );
				}
				// Removes the light value, its timestamp and the measure command bound to the
				// light handler.
				if( channel.Abilities.Contains( Abilities.LightSensator ) )
				{
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "LightSens_Light", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Command_MeassureLight", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "LightSens_Light", channel.DeviceType ) );
				}
				// Removes five firmware values and their five timestamp companions, which makes
				// ten calls.
				if( channel.Abilities.Contains( Abilities.Firmware ) )
				{
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Firmware_AvailableVersion", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Firmware_InclusionStatus", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Firmware_Status", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Firmware_UpdateStart", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Firmware_UploadProgress", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Firmware_AvailableVersion", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Firmware_InclusionStatus", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Firmware_Status", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Firmware_UpdateStart", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Firmware_UploadProgress", channel.DeviceType ) );

				}
				// Removes four outlet values, two commands and four timestamps, which makes ten
				// calls. The commands have no timestamp companions.
				if( channel.Abilities.Contains( Abilities.WaterOutlet ) )
				{
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "WaterOutlet_ButtonManualOverrideTime", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "WaterOutlet_LastManualOverrideTime", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "WaterOutlet_ManualOverride", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "WaterOutlet_ValveOpen", channel.DeviceType ) );

					// Both watering commands are removed here. The creation loop adds the same two
					// in the opposite order, which does not matter because each removal is a
					// separate lookup by name.
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "WaterOutlet_Command_CancelOverride", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "WaterOutlet_Command_Override", channel.DeviceType ) );

					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "WaterOutlet_ButtonManualOverrideTime", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "WaterOutlet_LastManualOverrideTime", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "WaterOutlet_ManualOverride", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "WaterOutlet_ValveOpen", channel.DeviceType ) );
				}
				// Removes one temperature value and its timestamp.
				if( channel.Abilities.Contains( Abilities.InternalTemperature ) )
				{
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "InternalTemperature_Temperature", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "InternalTemperature_Temperature", channel.DeviceType ) );

				}

				// Removal picks this block by the Mower ability. It makes fourteen calls: five
				// values, four commands and five timestamps.
				if( channel.Abilities.Contains( Abilities.Mower ) )
				{
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_ManualOperation", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_OverrideEndTime", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_SourceForNextStart", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_Status", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_TimestampNextStart", channel.DeviceType ) );

					// The four mower commands carry receive handlers and have no timestamp
					// companions.
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_Command_ParkUntilNextNotice", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_Command_ParkUntilNextTimer", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_Command_ResumeSchedule", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_Command_StartOverrideTimer", channel.DeviceType ) );

					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "RoboticMower_ManualOperation", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "RoboticMower_OverrideEndTime", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "RoboticMower_SourceForNextStart", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "RoboticMower_Status", channel.DeviceType ) );
					RemoveSp( candidate, spbag, cfac, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "RoboticMower_TimestampNextStart", channel.DeviceType ) );
				}

				// The vanished channel leaves the old list, so a later run neither removes it
				// again nor treats it as existing when it returns.
				oldList.RemoveCandidate( candidate );
			}

			// This fills NewCandidates and applies renames and updates after the removals and
			// before anything is created. Renamed properties therefore cannot collide with those
			// of removed channels, and renames finish before new properties are added, which
			// matters when a new channel wants a name an existing channel just gave up.
			CompareListsAndUpdateEqualSharedProperties( newList, oldList, NewCandidates, RemoveCandidates, spbag);

			// Walks the channels CompareListsAndUpdateEqualSharedProperties marked as new. By then
			// removals and renames are finished, so names freed by renamed channels can be taken
			// here.
			foreach( ISharedPropertyCandidate candidate in NewCandidates )
			{
				// The same cast requirement as in the removal loop applies. A candidate of another
				// type throws here, before any of its properties are added.
				GardenaChannel						channel = (GardenaChannel)candidate;

				// Every property in this block is registered with the string value type, which
				// gives seven per channel.
				if( channel.Abilities.Contains( Abilities.CommonProperties ) )
				{
					// The argument pattern for state properties is the value type third, followed
					// by null for the argument types and null for the receive handler. Command
					// properties further down invert this: they pass null as the value type and
					// supply a one-element argument type array and a handler.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "DevInfo_Category", channel.DeviceType ), typeof ( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "DevInfo_LastTimeOnline", channel.DeviceType ), typeof ( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "DevInfo_Manucaturer", channel.DeviceType ), typeof ( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "DevInfo_Product", channel.DeviceType ), typeof ( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "DevInfo_Serial", channel.DeviceType ), typeof ( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "DevInfo_Sgtin", channel.DeviceType ), typeof ( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "DevInfo_Version", channel.DeviceType ), typeof ( string ), null, null, null, false, false ); 
				}
				if( channel.Abilities.Contains( Abilities.Gateway ) )
				{
					// Gateway properties are plain strings with no timestamp companions.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Gateway_Ip", channel.DeviceType ), typeof ( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Gateway_TimeZone", channel.DeviceType ), typeof ( string ), null, null, null, false, false ); 
				}
				if( channel.Abilities.Contains( Abilities.PowerSupplyBattery ) )
				{
					// Battery_Level is typed DataPoint8BitUnsignedValue, while Battery_Status and
					// both timestamp companions are strings.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Battery_Level", channel.DeviceType ), typeof( DataPoint8BitUnsignedValue ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Battery_Status", channel.DeviceType ),  typeof ( string ), null, null, null, false, false ); 
					// Every timestamp companion in this loop is registered as string, whatever the
					// type of the value it belongs to.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Battery_Level", channel.DeviceType ),  typeof ( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Battery_Status", channel.DeviceType ),  typeof ( string ), null, null, null, false, false ); 
				}
				if( channel.Abilities.Contains( Abilities.Radio ) )
				{
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Radio_ConnectionState", channel.DeviceType ), typeof ( string ), null, null, null, false, false ); 
					// Radio_Quality is the only numeric radio property. ConnectionState, State and
					// all three timestamps are strings.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Radio_Quality", channel.DeviceType ), typeof( DataPoint8BitUnsignedValue ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Radio_State", channel.DeviceType ),  typeof ( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Radio_ConnectionState", channel.DeviceType ),  typeof ( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Radio_Quality", channel.DeviceType ),  typeof ( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Radio_State", channel.DeviceType ),  typeof ( string ), null, null, null, false, false ); 
				}
				if( channel.Abilities.Contains( Abilities.AmbientTemperatureSensator ) )
				{
					// The frost warning is a DataPointBooleanValue and the temperature a
					// DataPoint4OctetFloatValue. Their timestamps are strings, as everywhere else.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "AmbientTempSens_FrostWarning", channel.DeviceType ), typeof( DataPointBooleanValue ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "AmbientTempSens_Temperature", channel.DeviceType ), typeof( DataPoint4OctetFloatValue ), null, null, null, false, false ); 
					// This is a command property. Its value type is null, it accepts a single
					// argument of type Object, and incoming values go to
					// receiveHandlerMeassureAmbientTemperature. The handler is bound once per new
					// channel that has this ability.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Command_MeassureAmbientTemperature", channel.DeviceType ), null, new Type[ 1 ] { typeof(Object) }, receiveHandlerMeassureAmbientTemperature, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "AmbientTempSens_FrostWarning", channel.DeviceType ), typeof (string), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "AmbientTempSens_Temperature", channel.DeviceType ), typeof (string), null, null, null, false, false ); 
				}
				if( channel.Abilities.Contains( Abilities.SoilTemperatureSensator ) )
				{
					// The soil temperature uses the same 4-octet float type as the ambient
					// temperature.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "SoilTempSens_Temperature", channel.DeviceType ), typeof( DataPoint4OctetFloatValue ), null, null, null, false, false ); 
					// Measure command for soil temperature, with the same shape as the ambient
					// one: an Object argument and its own handler.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Command_MeassureSoilTemperature", channel.DeviceType ), null, new Type[ 1 ] { typeof(Object) }, receiveHandlerMeassureSoilTemperature, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "SoilTempSens_Temperature", channel.DeviceType ),  typeof (string), null, null, null, false, false ); 
				}
				if( channel.Abilities.Contains( Abilities.SoilHumiditySensator ) )
				{
					// Soil humidity is an 8-bit unsigned value, like the battery level.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "SoilHumSens_Humidity", channel.DeviceType ), typeof( DataPoint8BitUnsignedValue ), null, null, null, false, false ); 
					// Measure command for soil humidity, bound to
					// receiveHandlerMeassureSoilHumidity.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Command_MeassureSoilHumidity", channel.DeviceType ), null, new Type[ 1 ] { typeof(Object) }, receiveHandlerMeassureSoilHumidity, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "SoilHumSens_Humidity", channel.DeviceType ),  typeof (string), null, null, null, false, false ); 
				}
				if( channel.Abilities.Contains( Abilities.LightSensator ) )
				{
					// Light is a DataPoint2OctetUnsignedValue, and its command below takes an
					// Object argument.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "LightSens_Light", channel.DeviceType ), typeof( DataPoint2OctetUnsignedValue ), null, null, null, false, false ); 
					// Measure command for light, bound to receiveHandlerMeassureLight.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Command_MeassureLight", channel.DeviceType ), null, new Type[ 1 ] { typeof(Object) }, receiveHandlerMeassureLight, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "LightSens_Light", channel.DeviceType ), typeof (string), null, null, null, false, false ); 
				}
				if( channel.Abilities.Contains( Abilities.Firmware ) )
				{
					// Three firmware properties are strings. UpdateStart is boolean and
					// UploadProgress is 8-bit unsigned, and all five timestamps are strings.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Firmware_AvailableVersion", channel.DeviceType ),  typeof ( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Firmware_InclusionStatus", channel.DeviceType ),  typeof ( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Firmware_Status", channel.DeviceType ),   typeof ( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Firmware_UpdateStart", channel.DeviceType ), typeof(DataPointBooleanValue), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "Firmware_UploadProgress", channel.DeviceType ), typeof( DataPoint8BitUnsignedValue ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Firmware_AvailableVersion", channel.DeviceType ), typeof (string), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Firmware_InclusionStatus", channel.DeviceType ), typeof (string), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Firmware_Status", channel.DeviceType ),  typeof (string), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Firmware_UpdateStart", channel.DeviceType ), typeof (string), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "Firmware_UploadProgress", channel.DeviceType ), typeof (string), null, null, null, false, false ); 

				}
				if( channel.Abilities.Contains( Abilities.WaterOutlet ) )
				{
					// Both override times are 2-octet unsigned values, and the override flag and
					// valve state are booleans.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "WaterOutlet_ButtonManualOverrideTime", channel.DeviceType ), typeof( DataPoint2OctetUnsignedValue ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "WaterOutlet_LastManualOverrideTime", channel.DeviceType ), typeof( DataPoint2OctetUnsignedValue ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "WaterOutlet_ManualOverride", channel.DeviceType ), typeof( DataPointBooleanValue ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "WaterOutlet_ValveOpen", channel.DeviceType ), typeof( DataPointBooleanValue ), null, null, null, false, false ); 

					// Unlike CancelOverride, the override command declares
					// DataPoint2OctetUnsignedValue as its argument type, so it is the one watering
					// command that carries a number.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "WaterOutlet_Command_Override", channel.DeviceType ), null, new Type[ 1 ] { typeof( DataPoint2OctetUnsignedValue ) }, receiveHandlerWateringOverride, null, false, false );
					// The cancel command accepts an Object argument and routes to
					// receiveHandlerWateringCancelOverride.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "WaterOutlet_Command_CancelOverride", channel.DeviceType ), null, new Type[ 1 ] { typeof( Object ) }, receiveHandlerWateringCancelOverride, null, false, false );
					
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "WaterOutlet_ButtonManualOverrideTime", channel.DeviceType ), typeof( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "WaterOutlet_LastManualOverrideTime", channel.DeviceType ), typeof( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "WaterOutlet_ManualOverride", channel.DeviceType ), typeof( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "WaterOutlet_ValveOpen", channel.DeviceType ), typeof( string ), null, null, null, false, false ); 
				}
				if( channel.Abilities.Contains( Abilities.InternalTemperature ) )
				{
					// The internal temperature is a 4-octet float with a string timestamp.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "InternalTemperature_Temperature", channel.DeviceType ), typeof( DataPoint4OctetFloatValue ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "InternalTemperature_Temperature", channel.DeviceType ), typeof (string), null, null, null, false, false ); 
				}

				// Creation picks the mower block by comparing the channel's device type, while
				// removal and renaming test the Mower ability. A channel matching one test but not
				// the other is treated differently by the two paths. The block adds fourteen
				// properties.
				if( channel.DeviceType == DeviceType.SILENO_City )
				{
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_ManualOperation", channel.DeviceType ), typeof( DataPointBooleanValue ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_OverrideEndTime", channel.DeviceType ), typeof( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_SourceForNextStart", channel.DeviceType ), typeof( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_Status", channel.DeviceType ), typeof( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_TimestampNextStart", channel.DeviceType ), typeof( string ), null, null, null, false, false ); 

					// Three of the four mower commands accept an Object argument. Each is bound to
					// its own handler from the parameter list.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_Command_ParkUntilNextNotice", channel.DeviceType ), null, new Type[ 1 ] { typeof(Object) }, receiveHandlerMowerParkUntilNextNotice, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_Command_ParkUntilNextTimer", channel.DeviceType ), null, new Type[ 1 ] { typeof(Object) }, receiveHandlerMowerParkUntilNextTimer, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_Command_ResumeSchedule", channel.DeviceType ), null, new Type[ 1 ] { typeof(Object) }, receiveHandlerMowerResumeSchedule, null, false, false ); 
					// StartOverrideTimer declares DataPoint2OctetUnsignedValue as its argument
					// type, the same as the watering override command.
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromChannelName( channel.Name, "RoboticMower_Command_StartOverrideTimer", channel.DeviceType ), null, new Type[ 1 ] { typeof(DataPoint2OctetUnsignedValue) }, receiveHandlerMowerStartOverrideTimer, null, false, false ); 

					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "RoboticMower_ManualOperation", channel.DeviceType ), typeof( string), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "RoboticMower_OverrideEndTime", channel.DeviceType ), typeof( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "RoboticMower_SourceForNextStart", channel.DeviceType ), typeof( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "RoboticMower_Status", channel.DeviceType ), typeof( string ), null, null, null, false, false ); 
					spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpTimestampNameFromChannelName( channel.Name, "RoboticMower_TimestampNextStart", channel.DeviceType ), typeof( string ), null, null, null, false, false ); 
				}

				// The channel joins oldList only after its properties exist. On the next run it
				// counts as an old channel, so removal and renaming will rebuild its property
				// names from its name, abilities and device type as they stand then.
				oldList.AddCandidate( candidate );
			}
		}

		/// <summary>
		/// Deletes one property, found by its internal name, first on the network through cfac and
		/// then from the bag. A missing name is logged as an error rather than thrown. Any
		/// exception is caught and logged with the channel name and the property name. Either way
		/// control returns to the caller, so the remaining removals of this channel, and of other
		/// channels, still run.
		/// </summary>
		private static void RemoveSp( ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName )
		{
			try
			{
				// spName is the string HelperFunctions built. A lookup succeeds only if the
				// property was created under exactly that name.
				SharedProperty sp = spbag.GetSharedPropertyByInternalName( spName );
				if( sp != null )
				{
					// The network deletion runs before the bag removal. If it throws,
					// RemoveSharedProperty is skipped and the property stays in the bag, and the
					// catch below only logs it.
					cfac.DeleteSPFromNet( sp );
					spbag.RemoveSharedProperty( sp );
				}
				else
				{
					// candidate is used only to name the channel in this log line.
					SimpleTrace.Error("Gardena Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName );
				}
			}
			catch( Exception ex )
			{
				// A single broad catch covers the lookup, the network deletion and the bag removal
				// alike, and it logs only ex.Message.
				SimpleTrace.Error("Gardena Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message );
			}
		}
		/// <summary>
		/// This method does four things. It updates every old channel that newList still has by
		/// copying the new data into the old object. It renames that channel's properties when the
		/// channel name changed. It collects into NewCandidates every newList entry that oldList
		/// does not contain. Renames whose target name is already taken are gathered first and
		/// applied together by SharedPropertyCandidateUtils.SwapNames once all old channels have
		/// been processed.
		/// </summary>
		private static void CompareListsAndUpdateEqualSharedProperties(
			ISharedPropertyCandidateList					newList,
			ISharedPropertyCandidateList					oldList,
			List<ISharedPropertyCandidate>					NewCandidates,
			List<ISharedPropertyCandidate>					RemoveCandidates,
			ISharedPropertyBag								spbag)
		{
			// Maps a property's current name, as the bag reports it in sp.Name, to a SwapCandidate
			// holding its SPID and wanted name. Assigning through the Hashtable indexer replaces
			// an earlier entry with the same key instead of throwing.
			Hashtable					swapHashTable = new Hashtable();

			// When called from Trim, oldList has already lost its vanished channels, so this pass
			// mostly meets channels that newList still has.
			IEnumerator					oldCandidates = oldList.GetSharedPropertyCandidateListEnumerator();
			while( oldCandidates.MoveNext() )
			{
				ISharedPropertyCandidate				cand = (ISharedPropertyCandidate)oldCandidates.Current;
				// This is the counterpart of cand in newList. Null means no counterpart.
				ISharedPropertyCandidate				updateCandidate = (ISharedPropertyCandidate)newList.GetCandidate( cand );

				if( updateCandidate != null )
				{
					// Both names are read before CopyFrom, so oldChannelName keeps the name cand
					// had on entry, whatever the copy does to it.
					string								oldChannelName = cand.GetName();
					string								newChannelName = updateCandidate.GetName();

					StringList							oldSpNames = new StringList();
					StringList							newSpNames = new StringList();
					// oldChannel and cand are the same object, so the abilities and device type
					// read from oldChannel below are those present after CopyFrom has run.
					GardenaChannel						oldChannel = (GardenaChannel) cand;
					GardenaChannel						newChannel = (GardenaChannel) updateCandidate;

					// The update is done in place, so oldList keeps its own candidate object
					// rather than taking the one from newList.
					cand.CopyFrom( updateCandidate );

					// A channel whose name is unchanged only gets the copy. Its property names
					// depend on the channel name, which stays the same, so there is nothing to
					// rename.
					if( oldChannelName != newChannelName )
					{
						// oldSpNames and newSpNames are filled in lockstep. Each old name goes in
						// at the same position as its new counterpart, and both use
						// oldChannel.DeviceType, so only the channel-name part can differ. For a
						// channel renamed from "A" to "B", position 0 pairs A's DevInfo_Category
						// name with B's.
						if( oldChannel.Abilities.Contains( Abilities.CommonProperties ) )
						{
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "DevInfo_Category", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "DevInfo_LastTimeOnline", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "DevInfo_Manucaturer", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "DevInfo_Product", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "DevInfo_Serial", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "DevInfo_Sgtin", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "DevInfo_Version", oldChannel.DeviceType ) );

							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "DevInfo_Category", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "DevInfo_LastTimeOnline", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "DevInfo_Manucaturer", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "DevInfo_Product", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "DevInfo_Serial", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "DevInfo_Sgtin", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "DevInfo_Version", oldChannel.DeviceType ) );
						}
						// Adds two pairs. Every block appends the same number of entries to each
						// list, which keeps the positions aligned.
						if( oldChannel.Abilities.Contains( Abilities.Gateway ) )
						{
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "Gateway_Ip", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "Gateway_TimeZone", oldChannel.DeviceType ) );

							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "Gateway_Ip", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "Gateway_TimeZone", oldChannel.DeviceType ) );
						}
						// Adds four pairs: two values and two timestamps. The order within a block
						// may differ from the creation loop's, because only matching positions
						// between the two lists count here.
						if( oldChannel.Abilities.Contains( Abilities.PowerSupplyBattery ) )
						{
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "Battery_Level", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "Battery_Status", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "Battery_Level", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "Battery_Status", oldChannel.DeviceType ) );

							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "Battery_Level", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "Battery_Status", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "Battery_Level", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "Battery_Status", oldChannel.DeviceType ) );

						}
						// Adds six pairs for radio: three values and their three timestamps.
						if( oldChannel.Abilities.Contains( Abilities.Radio ) )
						{
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "Radio_ConnectionState", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "Radio_Quality", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "Radio_State", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "Radio_ConnectionState", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "Radio_Quality", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "Radio_State", oldChannel.DeviceType ) );

							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "Radio_ConnectionState", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "Radio_Quality", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "Radio_State", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "Radio_ConnectionState", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "Radio_Quality", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "Radio_State", oldChannel.DeviceType ) );
						}
						// Adds five pairs, with the measure command last in both lists so that it
						// still pairs with itself.
						if( oldChannel.Abilities.Contains( Abilities.AmbientTemperatureSensator ) )
						{
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "AmbientTempSens_FrostWarning", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "AmbientTempSens_Temperature", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "AmbientTempSens_FrostWarning", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "AmbientTempSens_Temperature", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "Command_MeassureAmbientTemperature", oldChannel.DeviceType ) );

							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "AmbientTempSens_FrostWarning", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "AmbientTempSens_Temperature", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "AmbientTempSens_FrostWarning", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "AmbientTempSens_Temperature", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "Command_MeassureAmbientTemperature", oldChannel.DeviceType ) );
						}
						// Adds three pairs each for soil temperature, soil humidity and light:
						// value, timestamp and command.
						if( oldChannel.Abilities.Contains( Abilities.SoilTemperatureSensator ) )
						{
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "SoilTempSens_Temperature", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "SoilTempSens_Temperature", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "Command_MeassureSoilTemperature", oldChannel.DeviceType ) );

							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "SoilTempSens_Temperature", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "SoilTempSens_Temperature", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "Command_MeassureSoilTemperature", oldChannel.DeviceType ) );
						}
						if( oldChannel.Abilities.Contains( Abilities.SoilHumiditySensator ) )
						{
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "SoilHumSens_Humidity", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "SoilHumSens_Humidity", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "Command_MeassureSoilHumidity", oldChannel.DeviceType ) );

							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "SoilHumSens_Humidity", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "SoilHumSens_Humidity", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "Command_MeassureSoilHumidity", oldChannel.DeviceType ) );
						}
						if( oldChannel.Abilities.Contains( Abilities.LightSensator ) )
						{
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "LightSens_Light", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "LightSens_Light", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "Command_MeassureLight", oldChannel.DeviceType ) );

							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "LightSens_Light", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "LightSens_Light", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "Command_MeassureLight", oldChannel.DeviceType ) );
						}
						// Adds ten firmware pairs: five values, then five timestamps.
						if( oldChannel.Abilities.Contains( Abilities.Firmware ) )
						{
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "Firmware_AvailableVersion", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "Firmware_InclusionStatus", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "Firmware_Status", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "Firmware_UpdateStart", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "Firmware_UploadProgress", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "Firmware_AvailableVersion", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "Firmware_InclusionStatus", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "Firmware_Status", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "Firmware_UpdateStart", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "Firmware_UploadProgress", oldChannel.DeviceType ) );

							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "Firmware_AvailableVersion", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "Firmware_InclusionStatus", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "Firmware_Status", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "Firmware_UpdateStart", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "Firmware_UploadProgress", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "Firmware_AvailableVersion", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "Firmware_InclusionStatus", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "Firmware_Status", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "Firmware_UpdateStart", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "Firmware_UploadProgress", oldChannel.DeviceType ) );

						}
						// Adds ten pairs. The two commands come after the timestamps in both
						// lists, so their positions match.
						if( oldChannel.Abilities.Contains( Abilities.WaterOutlet ) )
						{
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "WaterOutlet_ButtonManualOverrideTime", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "WaterOutlet_LastManualOverrideTime", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "WaterOutlet_ManualOverride", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "WaterOutlet_ValveOpen", oldChannel.DeviceType ) );

							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "WaterOutlet_ButtonManualOverrideTime", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "WaterOutlet_LastManualOverrideTime", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "WaterOutlet_ManualOverride", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "WaterOutlet_ValveOpen", oldChannel.DeviceType ) );

							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "WaterOutlet_Command_Override", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "WaterOutlet_Command_CancelOverride", oldChannel.DeviceType ) );

							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "WaterOutlet_ButtonManualOverrideTime", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "WaterOutlet_LastManualOverrideTime", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "WaterOutlet_ManualOverride", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "WaterOutlet_ValveOpen", oldChannel.DeviceType ) );

							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "WaterOutlet_ButtonManualOverrideTime", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "WaterOutlet_LastManualOverrideTime", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "WaterOutlet_ManualOverride", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "WaterOutlet_ValveOpen", oldChannel.DeviceType ) );

							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "WaterOutlet_Command_Override", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "WaterOutlet_Command_CancelOverride", oldChannel.DeviceType ) );
						}
						// Adds two pairs: the value and its timestamp.
						if( oldChannel.Abilities.Contains( Abilities.InternalTemperature ) )
						{
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "InternalTemperature_Temperature", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "InternalTemperature_Temperature", oldChannel.DeviceType ) );

							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "InternalTemperature_Temperature", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "InternalTemperature_Temperature", oldChannel.DeviceType ) );
						}

						// Renaming uses the Mower ability, the same test as removal. It adds
						// fourteen pairs.
						if( oldChannel.Abilities.Contains( Abilities.Mower ) )
						{
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "RoboticMower_ManualOperation", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "RoboticMower_OverrideEndTime", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "RoboticMower_SourceForNextStart", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "RoboticMower_Status", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "RoboticMower_TimestampNextStart", oldChannel.DeviceType ) );

							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "RoboticMower_ManualOperation", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "RoboticMower_OverrideEndTime", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "RoboticMower_SourceForNextStart", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "RoboticMower_Status", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( oldChannelName, "RoboticMower_TimestampNextStart", oldChannel.DeviceType ) );

							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "RoboticMower_Command_ParkUntilNextNotice", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "RoboticMower_Command_ParkUntilNextTimer", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "RoboticMower_Command_ResumeSchedule", oldChannel.DeviceType ) );
							oldSpNames.Add( HelperFunctions.GetSpNameFromChannelName( oldChannelName, "RoboticMower_Command_StartOverrideTimer", oldChannel.DeviceType ) );

							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "RoboticMower_ManualOperation", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "RoboticMower_OverrideEndTime", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "RoboticMower_SourceForNextStart", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "RoboticMower_Status", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "RoboticMower_TimestampNextStart", oldChannel.DeviceType ) );

							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "RoboticMower_ManualOperation", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "RoboticMower_OverrideEndTime", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "RoboticMower_SourceForNextStart", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "RoboticMower_Status", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpTimestampNameFromChannelName( newChannelName, "RoboticMower_TimestampNextStart", oldChannel.DeviceType ) );

							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "RoboticMower_Command_ParkUntilNextNotice", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "RoboticMower_Command_ParkUntilNextTimer", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "RoboticMower_Command_ResumeSchedule", oldChannel.DeviceType ) );
							newSpNames.Add( HelperFunctions.GetSpNameFromChannelName( newChannelName, "RoboticMower_Command_StartOverrideTimer", oldChannel.DeviceType ) );
						}

						// Walks the aligned pairs. For a channel with only InternalTemperature,
						// renamed from "Tank" to "Cistern", there are two pairs: index 0 is the
						// value and index 1 its timestamp. Each pair is either renamed at once or
						// deferred to swapHashTable.
						for( int i = 0; i < oldSpNames.Count; i++)
						{
							// In C#, != on strings compares content, so a pair whose built names
							// are equal is skipped without touching the bag.
							if( oldSpNames[ i ] != newSpNames[ i ] )
							{
								SharedProperty				sp;
								// Looks up the property by its old name. What the bag returns then
								// supplies the SPID and current name used for the rename or the
								// swap entry.
								sp = spbag.GetSharedPropertyByInternalName( oldSpNames[ i ] );
								if( sp != null )
								{
									// The target name is taken, for example when two channels
									// trade names A and B. While A is processed, B's properties
									// still hold the names A wants, so A's renames are deferred.
									// When B comes next, A's properties still carry their old
									// names, so B's are deferred too, and SwapNames receives both
									// sets.
									if( spbag.ExistSharedProperty( newSpNames[ i ] ) )
									{
										SwapCandidate				swap = SwapCandidate.Create( sp.SPID, sp.Name, newSpNames[ i ] );
										swapHashTable[ sp.Name ] = swap;
									}
									else
									{
										// The target name is free, so the property is renamed
										// immediately by SPID. That name then counts as taken for
										// any later pair in this pass.
										spbag.ChangeSharedPropertyName( sp.SPID, sp.Name, newSpNames[ i ] );
									}
								}
								else
								{
									// Logged only as a warning. The pair is skipped and the
									// remaining pairs, and channels, continue.
									SimpleTrace.Warning( "Shared Property not found: " + oldSpNames[ i ] ); 
								}
							}
						}

						
					}
				}
				else
				{
					RemoveCandidates.Add( cand );
				}
			}
			// Applied once, after every old channel has queued its entries, so no deferred rename
			// runs while other renames in the same pass are still pending.
			SharedPropertyCandidateUtils.SwapNames( spbag, swapHashTable );

			// A second pass over newList. It runs after all copies and renames, and it decides
			// membership with oldList.Contains.
			IEnumerator						newCandidates = newList.GetSharedPropertyCandidateListEnumerator();
			while( newCandidates.MoveNext() )
			{
				ISharedPropertyCandidate				cand = (ISharedPropertyCandidate)newCandidates.Current;
				if( !oldList.Contains( cand ) )
				{
					// These channels have no counterpart in oldList. Trim's creation loop gives
					// them their properties and then adds them to oldList.
					NewCandidates.Add( cand );
				}
			}
		}
	}
}
