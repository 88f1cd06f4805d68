using Sydefen.Definitions;
using Sydefen.Definitions.ZigbeeLightLink;
using System;
using Sydefen.Utils.NetworkAndWebClasses;
using System.Collections.Generic;
using System.Resources;

namespace Sydefen.ComponentUtils.ZigbeeLightLink
{
	/// <summary>
	/// Provides several functions for Phillips Hue light bridge.
	/// </summary>
	public static class ZigbeeLightLinkFunctions
	{
		/// <summary>
		/// Checks if a connection to Hue bridge can be established.
		/// </summary>
		/// <param name="connection">Connection settings (ip, user and maybe port)</param>
		/// <param name="userAuthorized">(out) If communication is OK, but the user is not registered for conmmunication it is false. Otherwise true</param>
		/// <param name="response">(out) If an error occured this is set to the error message of Hue bridge</param>
		/// <returns>bool being true when a communication with Hue bridge is possible</returns>
		public static bool CheckUser(ConnectionConfig connection, out bool userAuthorized, out string response)
		{
			// Returns true as soon as the gateway answers at all; whether the key is accepted is
			// reported separately through userAuthorized.
			bool ok = false;
			userAuthorized = false;
			response = "";
			// The key is the first path segment, so an empty key requests the bare API root.
			string apiUri = "/" + connection.deConzUserKey;
			if (ZigbeeLightLinkCommon.Request(connection, apiUri, "", out response, RequestTypes.get))
			{
				ok = true;
				// An answer that carries an error object still counts as reachable, but leaves
				// userAuthorized false.
				if (!ZigbeeLightLinkCommon.ContainsError(response))
				{
					userAuthorized = true;
				}
			}
			return ok;
		}


		/// <summary>
		/// This function makes a request at the bridge to register a new user.
		/// The user name is returned as a C# string
		/// </summary>
		/// <returns></returns>
		/// <param name="user">the name of the user to be added, a fixed string is accepted at the moment</param>
		/// <param name="key">the bridge user name will be returned as a string</param>
		/// <param name="connection">connection config</param>
		/// <param name="response">On error this contains the error message</param>
		public static bool AddUserAndGetKey(string user, out string key, ConnectionConfig connection, out string response)
		{
			bool ok = false;
			response = "";
			key = "";
			string uri = "";
			// The user text is inserted into the JSON unescaped, so it must not contain quotes or
			// backslashes.
			string json = "{\"devicetype\":\"" + user + "\"}";

			// Registration is a POST to the API root, hence the empty path.
			if (ZigbeeLightLinkCommon.Request(connection, uri, json, out response, RequestTypes.post))
			{
				if (!ZigbeeLightLinkCommon.ContainsError(response))
				{
					// The gateway answers with a bare JSON array, so it is wrapped in an object
					// with a "results" property so that it can bind to JsonGetUserKeyResult.
					JsonGetUserKeyResult userkeyresult = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonGetUserKeyResult>("{\"results\":" + response + "}");
					// Only the first result is read; an empty array or a first entry without
					// "success" leaves key empty and returns false.
					if (userkeyresult != null && userkeyresult.results != null && userkeyresult.results.Count > 0 && userkeyresult.results[0].success != null)
					{
						key = userkeyresult.results[0].success.username;
						ok = true;
					}
				}
			}
			return ok;
		}

		public static bool Discover(out Dictionary<string, int> deConzServer, ConnectionConfig connection, out string response, out string error)
		{
			bool ok = false;
			response = "";
			deConzServer = new Dictionary<string, int>();
			string url = "https://dresden-light.appspot.com/discover";
			// The discovery service is queried directly and not through the gateway, so only the
			// timeout is taken from the connection.
			if (Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request(url, null, null, null, connection.Timeout, WebRequestTypes.get, QueryFormat.FormUrlEncoding, out response, out error, false, null, null, false))
			{
				// The service returns a bare array, which is wrapped as "devices" before it is
				// deserialized.
				JsonWebDiscoverResult result = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonWebDiscoverResult>("{\"devices\":" + response + "}");
				if (result != null)
				{
					foreach (Device device in result.devices)
					{
						// Keyed by internal IP address, so a gateway listed twice keeps the port
						// of its first entry.
						if (!deConzServer.ContainsKey(device.internalipaddress))
						{
							deConzServer.Add(device.internalipaddress, device.internalport);
						}
					}
				}
				// Success means only that the service answered; an empty or null result still
				// returns true with an empty dictionary.
				ok = true;
			}
			return ok;
		}

		/// <summary>
		/// Get general settings of the bridge
		/// </summary>
		/// <param name="connection">connection config</param>
		/// <param name="config">output parameter containing the bridge configuration</param>
		/// <param name="response">output being an error string on error</param>
		/// <returns></returns>
		public static bool GetConfiguration(ConnectionConfig connection, out GatewayConfig config, out string response)
		{
			bool ok = false;
			response = "";
			config = new GatewayConfig();
			string apiUri = "/" + connection.deConzUserKey + "/config";
			if (ZigbeeLightLinkCommon.Request(connection, apiUri, "", out response, RequestTypes.get))
			{
				if (!ZigbeeLightLinkCommon.ContainsError(response))
				{
					try
					{
						// A deserialization failure is logged and leaves config as the empty
						// instance created above, with false returned.
						config = Newtonsoft.Json.JsonConvert.DeserializeObject<GatewayConfig>(response);
						ok = true;
					}
					catch (Exception ex)
					{
						SimpleTrace.Error("ZigBee LightLink GetName() Error: " + ex.Message);
					}
				}
			}
			return ok;
		}

		/// <summary>
		/// returns all scnene of a group
		/// </summary>
		/// <param name="groupId"></param>
		/// <param name="connection">connection definition</param>
		/// <param name="scenes">An empty list next to the list of gropus if an error happened</param>
		/// <param name="response">An empty list next to the array of the last lamps state if an error happened</param>
		/// <returns></returns>
		public static bool GetScenes(int groupId, ConnectionConfig connection, out List<Scene> scenes, out string response)
		{
			bool ok = false;
			scenes = new List<Scene>();
			response = "";
			// Yields "/{key}/groups/{groupId}/scenes"; for example, key "abc" and group 3 give
			// "/abc/groups/3/scenes".
			string apiUri = string.Format("/{0}/groups/{1}/{2}", connection.deConzUserKey, groupId, "scenes");
			if (ZigbeeLightLinkCommon.Request(connection, apiUri, "", out response, RequestTypes.get))
			{
				if (!ZigbeeLightLinkCommon.ContainsError(response))
				{
					// The gateway returns a JSON object keyed by id, which is wrapped as "scenes"
					// so that it binds to the list class.
					string responseMod = "{\"scenes\":" + response + "}";
					try
					{
						JsonSceneList jSon = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonSceneList>(responseMod);
						if (jSon != null)
						{
							// ok is set only after conversion succeeds, so an exception thrown
							// inside ConvertToHueScenes also returns false.
							scenes = jSon.ConvertToHueScenes();
							ok = true;
						}
					}
					catch (Exception ex)
					{
						SimpleTrace.Error("ZigBee LightLink GetAllScenes() Error: " + ex.Message);
					}
				}
				else
				{
					scenes = new List<Scene>();
				}
			}

			return ok;
		}


		/// <summary>
		/// returns all groups and the according scenes ready to be generated as C# class
		/// </summary>
		/// <param name="connection">connection definition</param>
		/// <param name="groups">An empty list next to the list of gropus if an error happened</param>
		/// <param name="response">An empty list next to the array of the last lamps state if an error happened</param>
		/// <returns></returns>
		public static bool GetAllGroups(ConnectionConfig connection, out List<Group> groups, out string response)
		{
			bool ok = false;
			groups = new List<Group>();
			response = "";
			string apiUri = "/" + connection.deConzUserKey + "/groups";
			if (ZigbeeLightLinkCommon.Request(connection, apiUri, "", out response, RequestTypes.get))
			{
				if (!ZigbeeLightLinkCommon.ContainsError(response))
				{
					// Wrapped as "groups" so that the id-keyed object binds to
					// JsonGroupList.groups, a dictionary with int keys; a non-numeric id makes
					// deserialization throw, which is caught below.
					string responseMod = "{\"groups\":" + response + "}";
					try
					{
						JsonGroupList jSon = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonGroupList>(responseMod);
						if (jSon != null)
						{
							groups = jSon.ConvertToHueGroups();
							ok = true;
						}
					}
					catch (Exception ex)
					{
						SimpleTrace.Error("ZigBee LightLink GetAllGroups() Error: " + ex.Message);
					}
				}
				else
				{
					groups = new List<Group>();
				}
			}

			return ok;
		}



		/// <summary>
		/// returns all sensors from the bridge
		/// </summary>
		/// <param name="connection">connection definition</param>
		/// <param name="sensors">sensor data in Hue class format</param>
		/// <param name="response">the answer from the http request as string</param>
		/// <returns>true on success</returns>
		public static bool GetAllSensorsData(ConnectionConfig connection, out List<Sensor> sensors, out string response)
		{
			bool ok = false;
			sensors = new List<Sensor>();
			response = "";
			string apiUri = "/" + connection.deConzUserKey + "/sensors";
			if (ZigbeeLightLinkCommon.Request(connection, apiUri, "", out response, RequestTypes.get))
			{
				if (!ZigbeeLightLinkCommon.ContainsError(response))
				{
					// Wrapped as "sensors" so that the id-keyed object binds to JsonSensorList.
					string responseMod = "{\"sensors\":" + response + "}";
					try
					{
						JsonSensorList jSon = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonSensorList>(responseMod);
						if (jSon != null)
						{
							sensors = jSon.ConvertToHueSensors();
							ok = true;
						}
					}
					catch (Exception ex)
					{
						SimpleTrace.Error("ZigBee LightLink GetAllSensorsData() Error: " + ex.Message);
					}
				}
				else
				{
					sensors = new List<Sensor>();
				}
			}

			return ok;
		}

		/// <summary>
		/// get all lights read from the bridge and convert into Hue format
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="lamps">Lamps converted to Hue lamp format</param>
		/// <param name="response">the resonse from the bridge</param>
		/// <returns></returns>
		public static bool GetAllLightsData(ConnectionConfig connection, out List<Lamp> lamps, out string response)
		{
			bool ok = false;
			lamps = new List<Lamp>();
			response = "";
			string apiUri = "/" + connection.deConzUserKey + "/lights";
			if (ZigbeeLightLinkCommon.Request(connection, apiUri, "", out response, RequestTypes.get))
			{
				if (!ZigbeeLightLinkCommon.ContainsError(response))
				{
					// Wrapped as "lights" so that the id-keyed object binds to JsonLampList.
					string responseMod = "{\"lights\":" + response + "}";
					try
					{
						JsonLampList jSon = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonLampList>(responseMod);
						if (jSon != null)
						{
							lamps = jSon.ConvertToHueLamps();
							ok = true;
						}
					}
					catch (Exception ex)
					{
						SimpleTrace.Error("ZigBee LightLink GetAllLightsData() Error: " + ex.Message);
					}
				}
				else
				{
					lamps = new List<Lamp>();
				}
			}

			return ok;
		}

		/// <summary>
		/// Get light data of a certain lamp and convert it into Hue class format
		/// </summary>
		/// <param name="connection">the connection parameters</param>
		/// <param name="id">the id of the lamp</param>
		/// <param name="lamp">the converted lamp data in Hue format</param>
		/// <param name="response">the resonse from the bridge</param>
		/// <returns></returns>
		public static bool GetLightData(ConnectionConfig connection, int id, out Lamp lamp, out string response)
		{
			bool ok = false;
			lamp = new Lamp();
			response = "";
			string apiUri = "/" + connection.deConzUserKey + "/lights/" + id.ToString();
			if (ZigbeeLightLinkCommon.Request(connection, apiUri, "", out response, RequestTypes.get))
			{
				if (!ZigbeeLightLinkCommon.ContainsError(response))
				{
					try
					{
						// A single light is returned as a plain object, so no wrapping is needed;
						// the id is taken from the argument, not from the response.
						JsonLamp jSon = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonLamp>(response);
						if (jSon != null)
						{
							lamp = jSon.ConvertToHueLamp(id);
							ok = true;
						}
					}
					catch (Exception ex)
					{
						SimpleTrace.Error("ZigBee LightLink GetLightData() Error: " + ex.Message);
					}
				}
			}

			return ok;
		}

		/// <summary>
		/// Not implemented yet
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="response"></param>
		/// <returns></returns>
		public static bool InitiateUpdateCheck(ConnectionConfig connection, out string response)
		{
			// Always returns false with an empty response and sends nothing.
			bool ok = false;
			response = "";
			return ok;
		}

		/// <summary>
		/// call a scene in a certain group
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="scene">the name of the scene in the group</param>
		/// <param name="group">the id of the group</param>
		/// <param name="response">the resonse from the bridge</param>
		/// <returns></returns>
		public static bool CallScene(ConnectionConfig connection,string scene, int group, out string response)
		{
			bool ok = false;
			response = "";
			// Yields "/{key}/groups/{group}/scenes/{scene}/recall"; the scene is also repeated in
			// the body.
			string apiUri = String.Format("/{0}/{1}/{2}/{3}/{4}/recall", connection.deConzUserKey, "groups", group, "scenes", scene);
			if (ZigbeeLightLinkCommon.Request(connection, apiUri, "{\"scene\":\"" + scene + "\"}", out response, RequestTypes.put))
			{
				if (!ZigbeeLightLinkCommon.ContainsError(response))
				{
					ok = true;
				}
			}
			return ok;
		}

		/// <summary>
		/// Changes settings of a certain lamp
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="lamp">contains lamp and new settings data</param>
		/// <param name="response">the resonse from the bridge</param>
		/// <returns></returns>
		public static bool SetLightData(ConnectionConfig connection, Lamp lamp, out string response)
		{
			bool ok = false;
			response = "";
			// Any pending changes the lamp holds are written by GetJson, which decides which
			// fields are sent.
			string apiUri = "/" + connection.deConzUserKey + "/lights/"+ lamp.GetLampNumber().ToString() +"/state";
			if (ZigbeeLightLinkCommon.Request(connection, apiUri, lamp.GetJson(), out response, RequestTypes.put))
			{
				if (!ZigbeeLightLinkCommon.ContainsError(response))
				{
					ok = true;
				}
			}
			return ok;
		}

		/// <summary>
		/// set an effect for a group
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="groupNumber">the number of the group</param>
		/// <param name="effect">the effect as string</param>
		/// <param name="response">the resonse from the bridge</param>
		/// <returns></returns>
		public static bool SetGroupEffect(ConnectionConfig connection, int groupNumber, string effect, out string response)
		{
			bool ok = false;
			response = "";
			string apiUri = "/" + connection.deConzUserKey + "/groups/" +groupNumber.ToString()+ "/action";
			// The effect string goes into the JSON unescaped.
			if (ZigbeeLightLinkCommon.Request(connection, apiUri, "{\"effect\":\"" + effect + "\"}", out response, RequestTypes.put))
			{
				if (!ZigbeeLightLinkCommon.ContainsError(response))
				{
					ok = true;
				}
			}
			return ok;
		}

		/// <summary>
		/// Set an alarm blink or lselect of a certain group
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="groupNumber">the group number</param>
		/// <param name="alarmType">the type of alarm as string</param>
		/// <param name="response">the resonse from the bridge</param>
		/// <returns></returns>
		public static bool SetGroupAlarm(ConnectionConfig connection, int groupNumber, string alarmType, out string response)
		{
			bool ok = false;
			response = "";
			string apiUri = "/" + connection.deConzUserKey + "/groups/" + groupNumber.ToString() + "/action";
			// The alert string goes into the JSON unescaped.
			if (ZigbeeLightLinkCommon.Request(connection, apiUri, "{\"alert\":\"" + alarmType + "\"}", out response, RequestTypes.put))
			{
				if (!ZigbeeLightLinkCommon.ContainsError(response))
				{
					ok = true;
				}
			}
			return ok;
		}

		/// <summary>
		/// Sets an effect in a lamp
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="lampNumber">the number of the lamp</param>
		/// <param name="effect">the type of effect as string</param>
		/// <param name="response">the resonse from the bridge</param>
		/// <returns></returns>
		public static bool SetLampEffect(ConnectionConfig connection, int lampNumber, string effect, out string response)
		{
			bool ok = false;
			response = "";
			string apiUri = "/" + connection.deConzUserKey + "/lights/" + lampNumber.ToString() + "/state";
			if (ZigbeeLightLinkCommon.Request(connection, apiUri, "{\"effect\":\"" + effect + "\"}", out response, RequestTypes.put))
			{
				if (!ZigbeeLightLinkCommon.ContainsError(response))
				{
					ok = true;
				}
			}
			return ok;
		}

		/// <summary>
		/// Sets an alarm and blink the lamp
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="lampNumber">the number of the lamp</param>
		/// <param name="alarmType">the type of alarm as string</param>
		/// <param name="response">the resonse from the bridge</param>
		/// <returns></returns>
		public static bool SetLampAlarm(ConnectionConfig connection, int lampNumber, string alarmType, out string response)
		{
			bool ok = false;
			response = "";
			string apiUri = "/" + connection.deConzUserKey + "/lights/" + lampNumber.ToString() + "/state";
			if (ZigbeeLightLinkCommon.Request(connection, apiUri, "{\"alert\":\"" + alarmType + "\"}", out response, RequestTypes.put))
			{
				if (!ZigbeeLightLinkCommon.ContainsError(response))
				{
					ok = true;
				}
			}
			return ok;
		}

		/// <summary>
		/// change the data of a certain group
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="group">the group settings in the Hue class format</param>
		/// <param name="response">the resonse from the bridge</param>
		/// <returns></returns>
		public static bool SetGroup(ConnectionConfig connection, Group group, out string response)
		{
			bool ok = false;
			response = "";
			// group.GetJson() resets the group's change flags, so calling SetGroup again without
			// new changes sends a smaller body.
			string apiUri = "/" + connection.deConzUserKey + "/groups/" + group.GetGroupNumber().ToString() + "/action";
			if (ZigbeeLightLinkCommon.Request(connection, apiUri, group.GetJson(), out response, RequestTypes.put))
			{
				if (!ZigbeeLightLinkCommon.ContainsError(response))
				{
					ok = true;
				}
			}
			return ok;
		}
	}
}
