/*
 * Holds the state of the component: lamp and group records keyed by integer id, string and
 * id-to-string lookup maps, a thread-safe command queue, lists of ids set aside for delayed
 * updates with per-id timestamps, and a small type pairing a scene with a group. Most collections
 * sit next to their own private lock object. Every collection is created at declaration, so each
 * starts empty rather than null.
 */
using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel;
using Sydefen.ComponentUtils.ZigbeeLightLink;
using Sydefen.DataPackets;
using Sydefen.Definitions.ZigbeeLightLink;
using Sydefen.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink
{
    public partial class ZigbeeLightLinkComponent : SydefenComponent
    {
        private bool FirstStartLightInfos = true;
        private bool FirstStartGroupInfos = true;

        private bool _DriverOn = true;

        private int MinStatusUpdateDelayAfterSendCommand = 1000;

        
        bool _BootupIgnore = true;

        
        

        private Dictionary<int, Lamp> _Lamps = new Dictionary<int, Lamp>();
        /// <summary>
        /// Private lock object; because no outside code can reach it, no other class can lock on
        /// it.
        /// </summary>
        private Object lockLamps = new Object();

        private Dictionary<int, Group> _Groups = new Dictionary<int, Group>();
        private Object lockGroups = new Object();

        private Dictionary<string, string> _ChannelMap = new Dictionary<string, string>();
        private Dictionary<int, string> _LampIdToChannelIdMap = new Dictionary<int, string>(); // lampId to remoteChannelId-lookup
        private Dictionary<string, string> _ChannelMapSensors = new Dictionary<string, string>();
        private Dictionary<int, string> _SensorIdToChannelIdMap = new Dictionary<int, string>(); // sensorId to local channelId-lookup
        private Dictionary<string, string> _ChannelMapScenes = new Dictionary<string, string>();
        private Dictionary<string, string> _ScenesIdToChannelIdMap = new Dictionary<string, string>(); // sceneId to remote channelId-lookup

        private Dictionary<string, string> _ChannelMapGroups = new Dictionary<string, string>();
        private Dictionary<int, string> _GroupIdToChannelIdMap = new Dictionary<int, string>(); // groupId to remote channelId-lookup

        /// <summary>
        /// ConcurrentQueue lets several threads enqueue and dequeue without extra locking, and
        /// items leave in the order they were queued.
        /// </summary>
        private System.Collections.Concurrent.ConcurrentQueue<CommandDetails> _CommandsToSend = new System.Collections.Concurrent.ConcurrentQueue<CommandDetails>();
        private Object lockCommands = new Object();

        private List<int> _LampsToUpdateDelayed = new List<int>();
        private object lockLampsToUpdateDelayed = new Object();

        /// <summary>
        /// A List permits the same id twice, whereas this dictionary holds at most one int value
        /// per id.
        /// </summary>
        private Dictionary<int, int> _LampsToUpdateDelayedTimestamps = new Dictionary<int, int>();

        private List<int> _GroupsToUpdateDelayed = new List<int>();
        private object lockGroupsToUpdateDelayed = new Object();

        private Dictionary<int, int> _GroupsToUpdateDelayedTimestamps = new Dictionary<int, int>();

        private Dictionary<String, bool> DimmSensorChannels = new Dictionary<string, bool>();

        private Object DimmLock = new object();

        /// <summary>
        /// These intervals are static, so one value is shared by every instance of the component.
        /// </summary>
        private static int _ConfigCheckIntervalMS = 60000; // interval of config check - 1min
        private static int _ConnectionCheckIntervalMS = 10000; // interval ot connection state check - 10s
        private static int _DimmInterval = 500;
        private static int _CommandDelayMS = 50;

        private Dictionary<string, ZigbeeLightLinkScene> _sceneMap = new Dictionary<string, ZigbeeLightLinkScene>();

        /// <summary>
        /// DateTime.MinValue is the earliest representable time, so any real timestamp compares as
        /// later than this starting value.
        /// </summary>
        private DateTime _LastUpdateCheck = DateTime.MinValue;

        private GatewayConfig _LastConfig = new GatewayConfig();

        /// <summary>
        /// Mutable holder pairing a scene string with a group number; both fields are public and
        /// set once by the constructor.
        /// </summary>
        private class SceneCommandInfo
        {
            public SceneCommandInfo(string scene, int group)
            {
                Scene = scene;
                Group = group;
            }

            public string Scene;
            public int Group;
        }
    }
}
