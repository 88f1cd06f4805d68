using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.ZigbeeLightLink
{

	/// <summary>
	/// A structure representing the basisncinfo of the bridge
	/// </summary>
	[DataContract]
	public class GatewayConfig
	{
		/// <summary>
		/// Gets or sets the name of the Bridge.
		/// </summary>
		/// <value>
		/// The Bridge name.
		/// </value>
		[DataMember(Name = "name")]
		public string BridgeName { get; set; }

		/// <summary>
		/// Gets or sets the ZigBee channel of the Bridge.
		/// </summary>
		/// <value>
		/// The Bridge ZigBee channel.
		/// </value>
		[DataMember(Name = "zigbeechannel")]
		public string BridgeZigBeeChannel { get; set; }

		/// <summary>
		/// Gets or sets if websocket broadcasts all data
		/// </summary>
		[DataMember(Name = "websocketnotifyall")]
		public bool? websocketnotifyall { get; set; }

		/// <summary>
		/// Gets or sets port of websocket server
		/// </summary>
		/// <value>
		/// websocket port
		/// </value>
		[DataMember(Name = "websocketport")]
		public int? websocketport { get; set; }

		/// <summary>
		/// Gets or sets the Bridge identifier.
		/// </summary>
		/// <value>
		/// The Bridge identifier.
		/// </value>
		[DataMember(Name = "bridgeid")]
		public string BridgeID { get; set; }

		/// <summary>
		/// Gets or sets the Bridge MAC.
		/// </summary>
		/// <value>
		/// The Bridge MAC.
		/// </value>
		[DataMember(Name = "mac")]
		public string BridgeMAC { get; set; }

		/// <summary>
		/// Gets or sets the ip address en0.
		/// </summary>
		/// <value>
		/// The ip address en0.
		/// </value>
		[DataMember(Name = "ipaddress")]
		public string BridgeIpAddress { get; set; }

		/// <summary>
		/// Gets or sets the gateway en0.
		/// </summary>
		/// <value>
		/// The gateway en0.
		/// </value>
		[DataMember(Name = "gateway")]
		public string BridgeGateway { get; set; }

		/// <summary>
		/// Gets or sets the model identifier.
		/// </summary>
		/// <value>
		/// The model identifier.
		/// </value>
		[DataMember(Name = "modelid")]
		public string BridgeModelId { get; set; }

		/// <summary>
		/// Gets or sets the SW version.
		/// </summary>
		/// <value>
		/// The SW version.
		/// </value>
		[DataMember(Name = "swversion")]
		public string BridgeSwVersion { get; set; }

		/// <summary>
		/// Gets or sets the API version.
		/// </summary>
		/// <value>
		/// The API version.
		/// </value>
		[DataMember(Name = "apiversion")]
		public string BridgeApiVersion { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [portal services].
		/// </summary>
		/// <value>
		///   <c>true</c> if [portal services]; otherwise, <c>false</c>.
		/// </value>
		[DataMember(Name = "portalservices")]
		public bool PortalServices { get; set; }

		/// <summary>
		/// Gets or sets the portal connection.
		/// </summary>
		/// <value>
		/// The portal connection.
		/// </value>
		[DataMember(Name = "portalconnection")]
		public string PortalConnection { get; set; }

		/// <summary>
		/// Gets or sets the state of the portal.
		/// </summary>
		/// <value>
		/// The state of the portal.
		/// </value>
		[DataMember(Name = "portalstate")]
		public PortalState PortalState { get; set; }

		/// <summary>
		/// Gets or sets the sw update.
		/// </summary>
		/// <value>
		/// The sw update.
		/// </value>
		[DataMember(Name = "swupdate")]
		public SwUpdate SwUpdate { get; set; }
	}

	/// <summary>
	/// A structure containing the Portal state state
	/// </summary>
	public class PortalState
	{
		/// <summary>
		/// Gets or sets a value indicating whether [signed on].
		/// </summary>
		/// <value>
		///   <c>true</c> if [signed on]; otherwise, <c>false</c>.
		/// </value>
		[DataMember(Name = "signedon")]
		public bool SignedOn { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="PortalState"/> is incoming.
		/// </summary>
		/// <value>
		///   <c>true</c> if incoming; otherwise, <c>false</c>.
		/// </value>
		[DataMember(Name = "incoming")]
		public bool Incoming { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="PortalState"/> is outgoing.
		/// </summary>
		/// <value>
		///   <c>true</c> if outgoing; otherwise, <c>false</c>.
		/// </value>
		[DataMember(Name = "outgoing")]
		public bool Outgoing { get; set; }

		/// <summary>
		/// Gets or sets the communication.
		/// </summary>
		/// <value>
		/// The communication.
		/// </value>
		[DataMember(Name = "communication")]
		public string Communication { get; set; }
	}

	/// <summary>
	/// A data structure containing update information
	/// </summary>
	public class SwUpdate
	{
		/// <summary>
		/// Gets or sets the state of the update.
		/// </summary>
		/// <value>
		/// The state of the update.
		/// </value>
		[DataMember(Name = "updatestate")]
		public int UpdateState { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [check for update].
		/// </summary>
		/// <value>
		///   <c>true</c> if [check for update]; otherwise, <c>false</c>.
		/// </value>
		[DataMember(Name = "checkforupdate")]
		public bool CheckForUpdate { get; set; }

		/// <summary>
		/// Gets or sets the device types.
		/// </summary>
		/// <value>
		/// The device types.
		/// </value>
		[DataMember(Name = "devicetypes")]
		public DeviceTypes DeviceTypes { get; set; }

		/// <summary>
		/// Gets or sets the URL.
		/// </summary>
		/// <value>
		/// The URL.
		/// </value>
		[DataMember(Name = "url")]
		public string Url { get; set; }

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>
		/// The text.
		/// </value>
		[DataMember(Name = "text")]
		public string Text { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="SwUpdate"/> is notify.
		/// </summary>
		/// <value>
		///   <c>true</c> if notify; otherwise, <c>false</c>.
		/// </value>
		[DataMember(Name = "notify")]
		public bool Notify { get; set; }
	}

	/// <summary>
	/// A data structure containing device types
	/// </summary>
	public class DeviceTypes
	{
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="DeviceTypes"/> is bridge.
		/// </summary>
		/// <value>
		///   <c>true</c> if bridge; otherwise, <c>false</c>.
		/// </value>
		[DataMember(Name = "bridge")]
		public bool Bridge { get; set; }

		/// <summary>
		/// Gets or sets the lights.
		/// </summary>
		/// <value>
		/// The lights.
		/// </value>
		[DataMember(Name = "lights")]
		public List<string> Lights { get; set; }

		/// <summary>
		/// Gets or sets the sensors.
		/// </summary>
		/// <value>
		/// The sensors.
		/// </value>
		[DataMember(Name = "sensors")]
		public List<string> Sensors { get; set; }
	}

	/// <summary>
	/// Error data structure
	/// </summary>
	[DataContract]
	class JsonErrorData
	{
		/// <summary>
		/// Gets or sets the error type with a internal number.
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		[DataMember(Name = "type")]
		public int type { get; set; }

		/// <summary>
		/// Gets or sets the address.
		/// </summary>
		/// <value>
		/// The address.
		/// </value>
		[DataMember(Name = "address")]
		public string address { get; set; }

		/// <summary>
		/// Gets or sets the error message.
		/// </summary>
		/// <value>
		/// The description.
		/// </value>
		[DataMember(Name = "description")]
		public string description { get; set; }
	}


	/// <summary>
	/// Error data structure
	/// </summary>
	public class Error
	{
		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		public int type { get; set; }

		/// <summary>
		/// Gets or sets the address.
		/// </summary>
		/// <value>
		/// The address.
		/// </value>
		public string address { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>
		/// The description.
		/// </value>
		public string description { get; set; }
	}

	/// <summary>
	/// List of error datsa structures
	/// </summary>
	public class Errors
	{
		/// <summary>
		/// Gets or sets the error.
		/// </summary>
		/// <value>
		/// The error.
		/// </value>
		public Error error { get; set; }
	}

	/// <summary>
	/// Container array containing the array of errors
	/// </summary>
	public class ErrorResponse
	{
		/// <summary>
		/// Gets or sets the root.
		/// </summary>
		/// <value>
		/// The root.
		/// </value>
		public List<Errors> root { get; set; }
	}

	/// <summary>
	/// Success message from bridge
	/// </summary>
	public class Success
	{
		/// <summary>
		/// Gets or sets the username - as result of registration.
		/// </summary>
		/// <value>
		/// The username.
		/// </value>
		public string username { get; set; }
	}

	/// <summary>
	/// List of results of bridge handshake data
	/// </summary>
	public class Result
	{
		/// <summary>
		/// Gets or sets the success data.
		/// </summary>
		/// <value>
		/// The success.
		/// </value>
		public Success success { get; set; }
	}

	/// <summary>
	/// Data structure containing the results of bridge handshake data.
	/// (Success and Issue)
	/// </summary>
	public class JsonGetUserKeyResult
	{
		/// <summary>
		/// Gets or sets the result list.
		/// </summary>
		/// <value>
		/// The results.
		/// </value>
		public List<Result> results { get; set; }
	}

	/// <summary>
	/// Data structure of deserialized group from bridge
	/// </summary>
	public class JsonGroup
	{
		/// <summary>
		/// Gets or sets the etag identification of the group.
		/// </summary>
		/// <value>
		/// The etag.
		/// </value>
		public string etag { get; set; }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		public string id { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		public string name { get; set; }

		/// <summary>
		/// Gets or sets the lights.
		/// </summary>
		/// <value>
		/// The lights.
		/// </value>
		public List<string> lights { get; set; }

		/// <summary>
		/// Gets or sets the available scenes.
		/// </summary>
		/// <value>
		/// The scenes.
		/// </value>
		public List<GroupScene> scenes { get; set; }

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		public string type { get; set; }

		/// <summary>
		/// Gets or sets the state of the group.
		/// </summary>
		/// <value>
		/// The state of the group.
		/// </value>
		public GroupState action { get; set; }

		/// <summary>
		/// Convert a group to C# class Group structure used internally
		/// </summary>
		/// <param name="number">group number</param>
		/// <returns>the group in internal class format</returns>
		public Group ConvertToHueGroup(int number)
		{
			Group group = new Group();
			try
			{
				if (this.action != null)
				{
					// Only the first two xy entries are read; a list shorter than two throws and
					// is swallowed below, returning the group as built so far.
					if (this.action.xy != null) //Subgroups have no XY values
					{
						group = new Group(number, this.name, this.action.on, this.action.GetHueAsDegree(), this.action.GetSaturation(), this.action.GetBrightness(), this.action.xy[0], this.action.xy[1], 0, this.action.ct);
					}
					else
					{
						group = new Group(number, this.name, this.action.on, this.action.GetBrightness());
					}
					group.ct = this.action.ct;
					group.Type = this.type;
					group.Alert = this.action.alert;
					group.Effect = this.action.effect;
					group.ColorMode = this.action.colormode;
					// A non-numeric scene leaves ActiveScene at 0.
					int.TryParse(this.action.scene, out group.ActiveScene);
				}
				if (this.lights != null)
				{
					// Light ids are joined with semicolons; for example, ["1","4"] gives "1;4".
					string sublights = "";
					foreach (var lamp in this.lights)
					{
						if (sublights != "") { sublights += ";"; }
						sublights += lamp;
					}
					group.Lights = sublights;
				}
			}
			catch
			{
			}
			// Any exception is swallowed, so a partially filled or default Group may be returned.
			return group;
		}
	}

	/// <summary>
	/// Data structure for scenes in a JsonGroup (is a list has to be converted)
	/// </summary>
	public class GroupScene
	{
		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		public string id { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		public string name { get; set; }
	}

	/// <summary>
	/// Data structure containing the group values as given by the bridge json
	/// </summary>
	public class GroupState
	{
		/// <summary>
		/// Gets or sets the brightness - values start at 1.
		/// </summary>
		/// <value>
		/// The bri.
		/// </value>
		public int bri { get; set; }

		/// <summary>
		/// Gets or sets the hue degree - 0..65536.
		/// </summary>
		/// <value>
		/// The hue.
		/// </value>
		public int hue { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether on state is on.
		/// </summary>
		/// <value>
		///   <c>true</c> if on; otherwise, <c>false</c>.
		/// </value>
		public bool on { get; set; }

		/// <summary>
		/// Gets or sets the alert type (none, lselect, triggered)
		/// </summary>
		/// <value>
		/// The alert.
		/// </value>
		public string alert { get; set; }

		/// <summary>
		/// Gets or sets the effect type (none, lselect, triggered)
		/// </summary>
		/// <value>
		/// The effect.
		/// </value>
		public string effect { get; set; }

		/// <summary>
		/// Gets or sets the last activated color mode.
		/// </summary>
		/// <value>
		/// The colormode.
		/// </value>
		public string colormode { get; set; }


		/// <summary>
		/// Gets or sets the saturatino - 0..265.
		/// </summary>
		/// <value>
		/// The sat.
		/// </value>
		public int sat { get; set; }

		/// <summary>
		/// Gets or sets the active scene name - hex value?
		/// </summary>
		/// <value>
		/// The scene.
		/// </value>
		public string scene { get; set; }

		/// <summary>
		/// Gets or sets the xy color space value x and y.
		/// </summary>
		/// <value>
		/// The xy.
		/// </value>
		public List<double> xy { get; set; }


		/// <summary>
		/// Gets or sets the colortemperatur.
		/// </summary>
		/// <value>
		/// The ct.
		/// </value>
		public int ct { get; set; }

		/// <summary>
		/// Gets a converted Hue color degree.
		/// </summary>
		/// <returns></returns>
		public double GetHueAsDegree()
		{
			// Maps the 16-bit hue to degrees; for example, 32768 gives 180.
			return hue * 360.0 / 65536.0;
		}

		/// <summary>
		/// Gets the saturation as fraction.
		/// </summary>
		/// <returns>0..1</returns>
		public double GetSaturation()
		{
			// Divides by 256, so the maximum of 255 gives about 0.996; GetJson multiplies by 256
			// again, so a value read and sent back is unchanged.
			return sat / 256.0;
		}

		/// <summary>
		/// Gets the brightness.
		/// </summary>
		/// <returns>brightness 0..1</returns>
		public double GetBrightness()
		{
			// Uses the same 256 scale as GetJson; for example, 128 gives 0.5 and 0.5 gives 128
			// again.
			return bri / 256.0;
		}

	}

	/// <summary>
	/// data structure containing a dictionary with groups
	/// </summary>
	public class JsonGroupList
	{
		/// <summary>
		/// Dictionary with groups
		/// </summary>
		public Dictionary<int,JsonGroup> groups { get; set; }

		/// <summary>
		/// convert json class to a list of scenes
		/// </summary>
		/// <returns>list of groups</returns>
		public List<Group> ConvertToHueGroups()
		{
			List<Group> result = new List<Group>();
			// A null groups dictionary throws here; callers catch it.
			foreach (int gr in this.groups.Keys)
			{
				JsonGroup valGroup = null;
				groups.TryGetValue(gr, out valGroup);
				if (valGroup!= null) 
				{ 
					result.Add(valGroup.ConvertToHueGroup(gr));
				}
			}
			return result;

		}
	}

}
