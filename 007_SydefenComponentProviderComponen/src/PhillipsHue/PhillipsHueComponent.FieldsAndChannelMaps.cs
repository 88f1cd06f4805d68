/*
 * Holds the shared state of the Hue bridge component: lamp and group caches, each with a lock
 * object, a concurrent queue of outgoing commands, lists of lamp and group numbers waiting for a
 * delayed status refresh, and paired lookup maps between channel names and device numbers. Three
 * fill methods rebuild the sensor, scene and group maps from the configured property collections.
 * Each fill clears its maps first, so every call starts from empty. The group fill also recreates
 * the group cache.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Utility;
using Sydefen.ComponentModel;
using Sydefen.ComponentProvider.DriverFunctions;
//using Sydefen.ComponentProvider.Utils; // holds nothing; a namespace of that name would hide Sydefen.Utils from the components that name it as Utils
using Sydefen.ComponentUtils.DeviceStatus;
using Sydefen.DataPackets;
using Sydefen.DataPackets.ComponentProvider;
using Sydefen.Definitions;
using Sydefen.Definitions.Components;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.Definitions.PingDevice;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.PhillipsHue;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;


namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
	public partial class PhillipsHueComponent : SydefenComponent
	{
		#region private variables

		private bool FirstStartLightInfos = true;
		private bool FirstStartGroupInfos = true;

		private bool _DriverOn = true;

		private object lockLamps = new object();
		private Dictionary<int, Lamp> _Lamps = new Dictionary<int, Lamp>();

        private int MinStatusUpdateDelayAfterSendCommand = 1000;

        
		private object lockGroups = new object();
		private Dictionary<int, Group> _Groups = new Dictionary<int, Group>();

		/// <summary>
		/// Each device kind keeps two maps: channel name to ID string, and number (or scene ID) to
		/// channel name, so a lookup works in either direction.
		/// </summary>
		private Dictionary<string, string> _ChannelMap = new Dictionary<string, string>();
		private Dictionary<int, string> _LampIdToChannelIdMap = new Dictionary<int, string>();

		private Dictionary<string, string> _ChannelMapSensors = new Dictionary<string, string>();
		private Dictionary<int, string> _SensorIdToChannelIdMap = new Dictionary<int, string>();

		private Dictionary<string, string> _ChannelMapScenes = new Dictionary<string, string>();
		private Dictionary<string, string> _ScenesIdToChannelIdMap = new Dictionary<string, string>();
		
		private Dictionary<string, string> _ChannelMapGroups = new Dictionary<string, string>();
		private Dictionary<int, string> _GroupIdToChannelIdMap = new Dictionary<int, string>();

		private ConcurrentQueue<CommandDetails> _CommandsToSend = new ConcurrentQueue<CommandDetails>();
		private Object lockCommands = new Object();

		/// <summary>
		/// Numbers queued for a later refresh; the timestamps map pairs a number with an int time
		/// value, and the lock beside them belongs to this pair.
		/// </summary>
		private List<int> _LampsToUpdateDelayed = new List<int>();
		private Object lockLampsToUpdateDelayed = new Object();
		private Dictionary<int, int> _LampsToUpdateDelayedTimestamps = new Dictionary<int, int>();

		private List<int> _GroupsToUpdateDelayed = new List<int>();
		private Object lockGroupsToUpdateDelayed = new Object();
		private Dictionary<int, int> _GroupsToUpdateDelayedTimestamps = new Dictionary<int, int>();

        private DateTime _LastUpdateCheck = DateTime.MinValue;

		private JsonBridgeConfiguration _LastConfig = new JsonBridgeConfiguration();

        private Dictionary<string, bool> DimmSensorChannels = new Dictionary<string, bool>();
        /// <summary>
        /// Static, so every component instance shares these timings; changing one affects all
        /// instances.
        /// </summary>
        private static int _ConfigCheckIntervalMS = 60000;
        private static int _ConnectionCheckIntervalMS = 10000;
        private static int _DimmInterval = 500;
        private static int _CommandDelayMS = 50;
        private object DimmLock = new object();

		#endregion private variables

		/// <summary>
		/// Keeps only the first sensor seen for each name and for each number, so the maps can
		/// disagree: sensors named A with numbers 3 and 5 give one entry A to the first sensor's
		/// ID, but both 3 to A and 5 to A.
		/// </summary>
		private void FillSensorsChannelMap()
		{			
			_ChannelMapSensors.Clear();
			_SensorIdToChannelIdMap.Clear();

			foreach (PhillipsHueSensor sensor in _Property_Sensors.Values)
			{
				if(!_ChannelMapSensors.ContainsKey(sensor.Name))
				{
					_ChannelMapSensors.Add(sensor.Name, sensor.ID.ToString());
				}
				if(!_SensorIdToChannelIdMap.ContainsKey(sensor.Number))
				{
					_SensorIdToChannelIdMap.Add(sensor.Number, sensor.Name);
				}
			}
		}

		/// <summary>
		/// Same first-wins rule as the sensor map, but the reverse map is keyed by the string
		/// SceneId rather than an int number.
		/// </summary>
		private void FillScenesChannelMap()
		{
			_ChannelMapScenes.Clear();
			_ScenesIdToChannelIdMap.Clear();

			foreach (PhillipsHueScene scene in _Property_Scenes.Values)
			{
				if (!_ChannelMapScenes.ContainsKey(scene.Name))
				{
					_ChannelMapScenes.Add(scene.Name, scene.ID.ToString());
				}
				if (!_ScenesIdToChannelIdMap.ContainsKey(scene.SceneId))
				{
					_ScenesIdToChannelIdMap.Add(scene.SceneId, scene.Name);
				}
			}
		}

		/// <summary>
		/// Clearing _Groups discards every earlier Group object, so any state they held is rebuilt
		/// from fresh Group objects.
		/// </summary>
		private void FillGroupsChannelMap()
		{
			_ChannelMapGroups.Clear();
			_GroupIdToChannelIdMap.Clear();
            _Groups.Clear();

			foreach( PhillipsHueGroup group in _Property_Groups.Values)
			{
				if (!_ChannelMapGroups.ContainsKey(group.Name))
				{
					_ChannelMapGroups.Add(group.Name, group.ID.ToString());
				}
				if (!_GroupIdToChannelIdMap.ContainsKey(group.Number))
				{
					_GroupIdToChannelIdMap.Add(group.Number, group.Name);
				}
                if (!_Groups.ContainsKey(group.Number))
                {
	                Group grp = new Group(group.Number, group.GroupsName, false, 0.0, 0, 0, group.ColorTemperature);
	                // The two options are exclusive: when lamps are switched on individually with
	                // the group, the group does not resend its last brightness.
	                grp.SendLastGroupBrightnesWithOnCommand = !_Property_SetIndividualLampOnGroupOn;
					_Groups.Add(group.Number, grp);                
				}
			}
		}

		/// <summary>
		/// Returns true unconditionally, with no check against the bridge.
		/// </summary>
		public override bool IsConnection()
		{
			return true;
		}
	}
}
