/*
 * Models a configuration as systems, each with floors holding rooms and devices holding channels
 * with input and output datapoints. Parse walks the JSON, where each top-level property is one
 * system keyed by its id. A missing or wrongly typed field falls back to a default: the id as
 * name, an empty string, false, or -1. Only an unparseable document returns null; other exceptions
 * propagate.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.FreeAtHome.Structure
{
	public class Sysapp
	{
		public string Id { get; set; }
		public string Name { get; set; }
		/// <summary>
		/// False unless the JSON holds a real boolean.
		/// </summary>
		public bool ConnectionState { get; set; }
		public List<Device> Devices { get; set; }
		public List<Floor> Floors { get; set; }
	}

	public class Device
	{
		public string Id { get; set; }
		public string DisplayName { get; set; }
		/// <summary>
		/// FloorId and RoomId are the keys of Floor.Id and Room.Id, and are empty when the device
		/// gives none.
		/// </summary>
		public string FloorId { get; set; }
		public string RoomId { get; set; }
		public bool Unresponsive { get; set; }

		public List<Channel> Channels { get; set; }
	}

	public class Channel
	{
		public string Id { get; set; }
		public string DisplayName { get; set; }
		public string FunctionId { get; set; }
		public List<Datapoint> Inputs { get; set; }
		public List<Datapoint> Outputs { get; set; }
	}

	public class Datapoint
	{
		public string Id { get; set; }
		/// <summary>
		/// Holds the datapoint's pairingID, or -1 when the JSON has none.
		/// </summary>
		public int PiringId_DataType
		{
			get;
			set;
		}
		public string Value { get; set; }
	}

	public class Floor
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public List<Room> Rooms { get; set; }
	}

	public class Room
	{
		public string Id { get; set; }
		public string Name { get; set; }
	}
	public class Structure
	{
		public List<Sysapp> Systems { get; set; }

		public static Structure Parse(string json)
		{
			Structure ret = new Structure() { Systems = new List<Sysapp>() };
			Newtonsoft.Json.Linq.JObject jObject = null;
			try
			{
				jObject = Newtonsoft.Json.Linq.JObject.Parse(json);
			}
			catch
			{
				return null;
			}

			// Children() of a property yields its single value, so the inner loop runs once with
			// the system object; that value must be a JSON object, or the cast throws.
			foreach (Newtonsoft.Json.Linq.JProperty jPropertySysApp in jObject.Children())
			{
				Sysapp sysApp = new Sysapp() { Id = jPropertySysApp.Name, Devices = new List<Device>(), Floors = new List<Floor>() };

				foreach (JObject jValue in jPropertySysApp.Children())
				{
					JValue jConnectionState = (JValue)Common.GetJObject("connectionState", jValue, out _);
					// The type check keeps only JSON booleans; a string such as "true" leaves the
					// default.
					if (jConnectionState != null && jConnectionState.Value.GetType() == typeof(bool))
						sysApp.ConnectionState = (bool)jConnectionState.Value;

					JValue jSysApPName = (JValue)Common.GetJObject("sysapName", jValue, out _);
					if (jSysApPName != null && jSysApPName.Value.GetType() == typeof(string))
						sysApp.Name = (string)jSysApPName.Value;

					JObject jFloorplan = (JObject)Common.GetJObject("floorplan", jValue, out _);
					JObject jDevices = (JObject)Common.GetJObject("devices", jValue, out _);

					// Floors are read only when both floorplan and floors exist and floors is an
					// object.
					if (jFloorplan != null && Common.GetJObject("floors", jFloorplan, out _) is JObject jFloors)
					foreach (JProperty jPropertyFloor in jFloors.Children())
					{
						JObject jFloor = (JObject)jPropertyFloor.Value;
						string floorId = jPropertyFloor.Name;
						// The name defaults to the key, so floor "01" without a name gets Name
						// "01".
						string floorName = floorId;
						JValue jFloorName = (JValue)Common.GetJObject("name", jFloor, out _);
						if (jFloorName != null && jFloorName.Value.GetType() == typeof(string))
							floorName = (string)jFloorName.Value;

						Floor floor = new Floor { Id = floorId, Name = floorName, Rooms = new List<Room>() };
						if (Common.GetJObject("rooms", jFloor, out _) is JObject jRooms)
						foreach (JProperty jPropertyRoom in jRooms.Children())
						{
							JObject jRoom = (JObject)jPropertyRoom.Value;
							string roomId = jPropertyRoom.Name;
							string roomName = roomId;
							JValue jRoomName = (JValue)Common.GetJObject("name", jRoom, out _);
							if (jRoomName != null && jRoomName.Value.GetType() == typeof(string))
								roomName = (string)jRoomName.Value;

							Room room = new Room { Id = roomId, Name = roomName };
							floor.Rooms.Add(room);
						}

						sysApp.Floors.Add(floor);
					}

					if (jDevices != null)
					foreach (JProperty jPropertyDevice in jDevices.Children())
					{
						JObject jDevice = (JObject)jPropertyDevice.Value;

						string deviceId = jPropertyDevice.Name;
						string displayName = deviceId;
						bool unresponsive = false;
						string floorId = "";
						string roomId = "";

						JValue jDisplayName = (JValue)Common.GetJObject("displayName", jDevice, out _);
						if (jDisplayName != null && jDisplayName.Value.GetType() == typeof(string))
							displayName = (string)jDisplayName.Value;

						JValue jUnresponsive = (JValue)Common.GetJObject("unresponsive", jDevice, out _);
						if (jUnresponsive != null && jUnresponsive.Value.GetType() == typeof(bool))
							unresponsive = (bool)jUnresponsive.Value;

						JValue jFloor = (JValue)Common.GetJObject("floor", jDevice, out _);
						if (jFloor != null && jFloor.Value.GetType() == typeof(string))
							floorId = (string)jFloor.Value;

						JValue jRoom = (JValue)Common.GetJObject("room", jDevice, out _);
						if (jRoom != null && jRoom.Value.GetType() == typeof(string))
							roomId = (string)jRoom.Value;

						Device device = new Device { Id = deviceId, DisplayName = displayName, Unresponsive = unresponsive, FloorId = floorId, RoomId = roomId };
						device.Channels = new List<Channel>();

						JObject jChannels = (JObject)Common.GetJObject("channels", jDevice, out _);

						if (jChannels != null)
						{
							foreach (JProperty jPropertyChannel in jChannels.Children())
							{
								var jChannel = (JObject)jPropertyChannel.Value;
								string channelId = jPropertyChannel.Name;
								string channelDisplayName = channelId;
								JValue jChannelDisplayName = (JValue)Common.GetJObject("displayName", jChannel, out _);
								if (jChannelDisplayName != null && jChannelDisplayName.Value.GetType() == typeof(string))
									channelDisplayName = (string)jChannelDisplayName.Value;

								string channelFunctionId = "";
								// The JSON key is spelled "functionID"; a missing key leaves
								// FunctionId empty.
								JValue jChannelFunctionId = (JValue)Common.GetJObject("functionID", jChannel, out _);
								if (jChannelFunctionId != null && jChannelFunctionId.Value.GetType() == typeof(string))
									channelFunctionId = (string)jChannelFunctionId.Value;

								Channel channel = new Channel { Id = channelId, DisplayName = channelDisplayName, FunctionId=channelFunctionId };
								channel.Inputs = new List<Datapoint>();
								channel.Outputs = new List<Datapoint>();

								JObject jInputs = (JObject)Common.GetJObject("inputs", jChannel, out _);
								if (jInputs != null)
								{
									foreach (JProperty jDatapoints in jInputs.Children())
									{
										JObject jDatapoint = (JObject)jDatapoints.Value;
										string datapointId = jDatapoints.Name;

										int pairingIdType = -1;
										JValue jPairingId = (JValue)Common.GetJObject("pairingID", jDatapoint, out _);
										// Convert.ToUInt16 accepts 0..65535: 256 stays 256, while
										// 70000 or a negative number throws OverflowException out
										// of Parse.
										if (jPairingId != null)
											pairingIdType = Convert.ToUInt16(jPairingId.Value);

										string datapointValue = "";
										JValue jValueValue = (JValue)Common.GetJObject("value", jDatapoint, out _);
										// Only string values are kept; numeric or boolean values
										// become "".
										if (jValueValue != null && jValueValue.Value.GetType() == typeof(string))
											datapointValue = (string)jValueValue.Value;

										channel.Inputs.Add(new Datapoint { Id = datapointId, PiringId_DataType = pairingIdType, Value = datapointValue });
									}
								}

								// Outputs are read the same way as inputs.
								JObject jOutputs = (JObject)Common.GetJObject("outputs", jChannel, out _);
								if (jOutputs != null)
								{
									foreach (JProperty jDatapoints in jOutputs.Children())
									{
										JObject jDatapoint = (JObject)jDatapoints.Value;
										string datapointId = jDatapoints.Name;

										int pairingIdType = -1;
										JValue jPairingId = (JValue)Common.GetJObject("pairingID", jDatapoint, out _);
										if (jPairingId != null)
											pairingIdType = Convert.ToUInt16(jPairingId.Value);

										string datapointValue = "";
										JValue jValueValue = (JValue)Common.GetJObject("value", jDatapoint, out _);
										if (jValueValue != null && jValueValue.Value.GetType() == typeof(string))
											datapointValue = (string)jValueValue.Value;

										channel.Outputs.Add(new Datapoint { Id = datapointId, PiringId_DataType = pairingIdType, Value = datapointValue });
									}
								}


								device.Channels.Add(channel);
							}

						}

						sysApp.Devices.Add(device);
					}
				}


				// A system is added even when it has no floors or devices.
				ret.Systems.Add(sysApp);
			}

			return ret;
		}
	}
}
