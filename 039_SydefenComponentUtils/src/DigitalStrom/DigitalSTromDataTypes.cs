/*
 * Data-contract classes that a serializer fills from server replies, with each DataMember Name
 * giving the exact key to match, including the hyphenated keys no C# identifier could spell. Four
 * response classes implement IResponse and share one envelope of "ok", "message" and "result",
 * where "result" holds a tree. Device info nests zones, devices and sensorInputs. Zone sensors
 * nest zones, groups and sensors. The user-defined action and state lists are single arrays. Every
 * list defaults to null, so a reader must null-check each level before walking it. MeterDataList
 * is not an IResponse and carries only its dSMeters list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DigitalStrom
{
	#region DriverCommon

	//********************************************************************
	// -- DSMeter --
	//********************************************************************
	[DataContract]
	public class DSMeter
	{
		/// <summary>
		/// Keys match case-sensitively: "dSID" here and on Device, "ZoneID" in both zone classes,
		/// and "sensor" (singular) for ZonesGroupsSensorList_Group.Sensors, so renaming a Name
		/// breaks mapping while renaming the property does not. The property initializers in this
		/// file equal the type defaults (false, 0, 0.0, null), so a key missing from the payload
		/// reads the same whether or not the serializer runs them.
		/// SystemAddonUserDefinedState.value is typed object, so what it holds after reading
		/// depends on the serializer.
		/// </summary>
		[DataMember(Name = "dSID")]
		public string dSID { get; set; }
		//---
		[DataMember(Name = "name")]
		public string name { get; set; }
		//---
		[DataMember(Name = "powerConsumption")]
		public double powerConsumption { get; set; }
		//---
		[DataMember(Name = "energyMeterValue")]
		public double energyMeterValue { get; set; }
		//---
		[DataMember(Name = "energyMeterValueWs")]
		public double energyMeterValueWs { get; set; }
	}
	//********************************************************************
	// -- MeterDataList --
	//********************************************************************
	[DataContract]
	public class MeterDataList
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "dSMeters")]
		public List<DSMeter> dSMeters { set; get; }
	} //END: -- MeterDataList --
	

	#endregion DriverCommon

	#region DevicesSensors
	//********************************************************************
	// -- PropertyTreeGetDeviceInfoResponse --
	//********************************************************************
	[DataContract]
	public class PropertyTreeGetDeviceInfoResponse : IResponse
	{
		/////////////////////////////////////////////////////////////////// Succsess
		[DataMember(Name = "ok")]
		public bool Succsess { get; set; } = false;
		/////////////////////////////////////////////////////////////////// Message
		[DataMember(Name = "message")]
		public string Message { get; set; }
		/////////////////////////////////////////////////////////////////// Data
		[DataMember(Name = "result")]
		public DeviceSensorList Data { get; set; } = null;
	}

	////********************************************************************
	//// -- DeviceSensorList --
	////********************************************************************
	[DataContract]
	public class DeviceSensorList
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "zones")]
		public List<Zone> zones { get; set; } = null;
	}

	//********************************************************************
	// -- SensorInput --
	//********************************************************************
	[DataContract]
	public class SensorInput
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "type")]
		public int type { get; set; } = 0;
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "index")]
		public int index { get; set; } = 0;
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "valid")]
		public bool valid { get; set; } = false;
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "value")]
		public double value { get; set; } = 0.0;
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "valueDS")]
		public int valueDS { get; set; } = 0;
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "timestamp")]
		public string timestamp { get; set; }
	}
	//********************************************************************
	// -- Device --
	//********************************************************************
	[DataContract]
	public class Device
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "dSID")]
		public string dSID { get; set; }
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "dSUID")]
		public string dSUID { get; set; }
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "name")]
		public string name { get; set; }
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "present")]
		public bool Present { get; set; } = false;
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "lastDiscovered")]
		public string LastDiscovered { get; set; }
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "inactiveSince")]
		public string InactiveSince { get; set; }
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "sensorInputs")]
		public List<SensorInput> sensorInputs { get; set; } = null;
	}
	//********************************************************************
	// -- Zone --
	//********************************************************************
	[DataContract]
	public class Zone
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "ZoneID")]
		public int ZoneID { get; set; } = 0;
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "name")]
		public string name { get; set; }
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "devices")]
		public List<Device> devices { get; set; } = null;
	} //END: -- Zone --
	#endregion DevicesSensors

	#region ZonesGroupsSensors
	//********************************************************************
	// -- PropertyTreeGetZonesGroupsSensorsResponse --
	//********************************************************************
	[DataContract]
	public class PropertyTreeGetZonesGroupsSensorsResponse : IResponse
	{
		/////////////////////////////////////////////////////////////////// Succsess
		[DataMember(Name = "ok")]
		public bool Succsess { get; set; } = false;
		/////////////////////////////////////////////////////////////////// Message
		[DataMember(Name = "message")]
		public string Message { get; set; }
		/////////////////////////////////////////////////////////////////// Data
		[DataMember(Name = "result")]
		public ZonesGroupsSensorList Data { get; set; } = null;
	} //END: -- PropertyTreeGetZonesGroupsSensorsResponse --

	//********************************************************************
	// -- ZonesGroupsSensorList --
	//********************************************************************
	[DataContract]
	public class ZonesGroupsSensorList
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "zones")]
		public List<ZonesGroupsSensorList_Zones> zones { get; set; } = null;
	} //END: -- ZonesGroupsSensorList --

	//********************************************************************
	// -- ZonesGroupsSensorList_Zones --
	//********************************************************************
	[DataContract]
	public class ZonesGroupsSensorList_Zones
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "ZoneID")]
		public int ZoneID { get; set; } = 0;
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "name")]
		public string Name { get; set; }
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "groups")]
		public List<ZonesGroupsSensorList_Group> Groups { get; set; } = null;
	} //END: -- ZonesGroupsSensorList_Zones --

	//********************************************************************
	// -- ZonesGroupsSensorList_Group --
	//********************************************************************
	[DataContract]
	public class ZonesGroupsSensorList_Group
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "group")]
		public int Group { get; set; } = 0;
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "name")]
		public string Name { get; set; }
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "sensor")]
		public List<ZonesGroupsSensorList_Sensor> Sensors { get; set; } = null;
	} //END: -- ZonesGroupsSensorList_Group --

	//********************************************************************
	// -- ZonesGroupsSensorList_Sensor --
	//********************************************************************
	[DataContract]
	public class ZonesGroupsSensorList_Sensor
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "type")]
		public int Type { get; set; } = 0;
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "value")]
		public double Value { get; set; } = 0;
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "time")]
		public int Time { get; set; } = 0;
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "timestamp")]
		public string Timestamp { get; set; }
	} //END: -- ZonesGroupsSensorList_Sensor --
	#endregion ZonesGroupsSensors

	#region UserDefinedActions
	//********************************************************************
	// -- PropertyTreeGetUserDefinedActionsResponse --
	//********************************************************************
	[DataContract]
	public class PropertyTreeGetUserDefinedActionsResponse : IResponse
	{
		/////////////////////////////////////////////////////////////////// Succsess
		[DataMember(Name = "ok")]
		public bool Succsess { get; set; } = false;
		/////////////////////////////////////////////////////////////////// Message
		[DataMember(Name = "message")]
		public string Message { get; set; }
		/////////////////////////////////////////////////////////////////// Data
		[DataMember(Name = "result")]
		public UDAList udaList { get; set; } = null;
	} //END: -- PropertyTreeGetUserDefinedActionsResponse --

	//********************************************************************
	// -- UDAList --
	//********************************************************************
	[DataContract]
	public class UDAList
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "system-addon-user-defined-actions")]
		public List<SystemAddonUserDefinedAction> actions { get; set; } = null;
	} //END: -- UDAList --

	//********************************************************************
	// -- SystemAddonUserDefinedAction --
	//********************************************************************
	[DataContract]
	public class SystemAddonUserDefinedAction
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "name")]
		public string name { get; set; }
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "id")]
		public string id { get; set; }
	} //END: -- SystemAddonUserDefinedAction --
	#endregion UserDefinedActions
	#region UserDefinedStates

	//********************************************************************
	// -- PropertyTreeGetUserDefinedStatesResponse --
	//********************************************************************
	[DataContract]
	public class PropertyTreeGetUserDefinedStatesResponse : IResponse
	{
		/////////////////////////////////////////////////////////////////// Succsess
		[DataMember(Name = "ok")]
		public bool Succsess { get; set; } = false;
		/////////////////////////////////////////////////////////////////// Message
		[DataMember(Name = "message")]
		public string Message { get; set; }
		/////////////////////////////////////////////////////////////////// Data
		[DataMember(Name = "result")]
		public UDSList udsList { get; set; } = null;
	} //END: -- PropertyTreeGetUserDefinedStatesResponse --

	//********************************************************************
	// -- UDSList --
	//********************************************************************
	[DataContract]
	public class UDSList
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "system-addon-user-defined-states")]
		public List<SystemAddonUserDefinedState> states { get; set; } = null;
	} //END: -- UDSList --

	//********************************************************************
	// -- SystemAddonUserDefinedState --
	//********************************************************************
	[DataContract]
	public class SystemAddonUserDefinedState
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "name")]
		public string name { get; set; }
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "displayName")]
		public string displayName { get; set; }
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "value")]
		public object value { get; set; } = null;
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "state")]
		public string state { get; set; }
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "setName")]
		public string setName { get; set; }
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "resetName")]
		public string resetName { get; set; }
	}
	#endregion UserDefinedStates
}
