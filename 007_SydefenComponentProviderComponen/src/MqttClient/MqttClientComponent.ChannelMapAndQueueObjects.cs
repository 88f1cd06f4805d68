/*
 * Builds and holds the lookup tables that route MQTT traffic to configured channels, plus the
 * small queue and record types the component uses. FillChannelMap rebuilds everything from
 * _Property_Channels and _Property_Profiles, so it must run again whenever either collection
 * changes. It first indexes channels by relative topic, by full topic, and by Modbus and BACnet
 * references. It then collects the shared-property names of each non-container profile. Finally it
 * links each resolvable shared property back to its channel, profile and field name.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.EnOcean;
using Sydefen.Definitions.ImmoTheo;
using Sydefen.Definitions.LedController;
using Sydefen.Definitions.MqttClient;
using Sydefen.Definitions.MqttCommon;
using Sydefen.Definitions.Tapo;
using Sydefen.Definitions.UPnP;
using Sydefen.Utils;
using Cyteza.Falcon;
using MQTTnet;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Sydefen.ComponentProvider.Components.MqttClient
{
    public partial class MqttClientComponent : SydefenComponent
    {
        /// <summary>
        /// Extra broker connections and their channel sets, each keyed by its own Guid and kept
        /// apart from the main connection.
        /// </summary>
        Dictionary<Guid, MqttClientWrapper> _additionalMqttConnections = new Dictionary<Guid, MqttClientWrapper>();
        Dictionary<Guid, MqttConnectionChannel> _additionalMqttConnectionChannels = new Dictionary<Guid, MqttConnectionChannel>();

        /// <summary>
        /// Rebuilds every lookup map from the current channel and profile sets. In every map, the
        /// first channel to claim a key wins and later duplicates are dropped silently. For
        /// example, two channels with topic "a/b" both leave only the first in _mapTopicToChannel.
        /// </summary>
        private void FillChannelMap()
        {
            // _ProfileFields is cleared in place while the topic and reference maps are swapped
            // for new instances, so anything holding an old map keeps the old contents.
            _ProfileFields.Clear();
            _mapTopicToChannel = new Dictionary<string, MqttClientChannel>();
            _mapFullTopicToChannel = new Dictionary<string, MqttClientChannel>();
            _mapModbusNameToChannel = new Dictionary<string, MqttClientChannel>();
            _mapBacnetServerObjectToChannel = new Dictionary<BacnetObjectTypes, Dictionary<uint, MqttClientChannel>>();
            _mapBacnetClientObjectToChannel = new Dictionary<uint, Dictionary<BacnetObjectTypes, Dictionary<uint, MqttClientChannel>>>();

            foreach (var channel in _Property_Channels.Values)
            {
                if (!_mapTopicToChannel.ContainsKey(channel.Topic))
                {
                    _mapTopicToChannel.Add(channel.Topic, channel);
                }

                // The full topic depends on the base topic and the append-name setting, so
                // changing either of those also needs a rebuild.
                var fullTopic = channel.GetTopic(_Property_BaseTopic, _Property_AppendNameToTopic);
                if (!_mapFullTopicToChannel.ContainsKey(fullTopic))
                {
                    _mapFullTopicToChannel.Add(fullTopic, channel);
                }


                // Modbus entries are indexed only when the Modbus driver connection has a nonzero
                // NETID and the channel has a non-empty reference.
                if (_spDriverConnectModbus.NETID != 0 && channel.ModbusReference != "")
                {
                    if (!_mapModbusNameToChannel.ContainsKey(channel.ModbusReference))
                    {
                        _mapModbusNameToChannel.Add(channel.ModbusReference, channel);
                    }
                }

                // Server-side BACnet lookup is two levels deep, object type then object number. A
                // reference that GetBacnetReference cannot parse is skipped without logging.
                if (_spDriverConnectBacnetServer.NETID != 0 && channel.BacnetReference != "")
                {
                    BacnetObjectTypes _objectType = (BacnetObjectTypes)0xFFFF;
                    uint _objectNr = 0;
                    if (channel.GetBacnetReference(ref _objectType, ref _objectNr))
                    {
                        if (!_mapBacnetServerObjectToChannel.ContainsKey(_objectType))
                        {
                            _mapBacnetServerObjectToChannel.Add(_objectType, new Dictionary<uint, MqttClientChannel>());
                        }
                        if (!_mapBacnetServerObjectToChannel[_objectType].ContainsKey(_objectNr))
                        {
                            _mapBacnetServerObjectToChannel[_objectType].Add(_objectNr, channel);
                        }
                    }

                }
                // Client-side BACnet lookup adds a device-instance level above the server layout,
                // so the same object type and instance can map to different channels on different
                // remote devices.
                if (_spDriverConnectBacnetClient.NETID != 0 && channel.BacnetReference != "")
                {
                    BacnetObjectTypes _objectType = (BacnetObjectTypes)0xFFFF;
                    uint _instance = 0;
                    uint _deviceInstance = 0;
                    if (channel.GetBacnetReference(ref _objectType, ref _instance, ref _deviceInstance))
                    {
                        if (!_mapBacnetClientObjectToChannel.ContainsKey(_deviceInstance))
                        {
                            _mapBacnetClientObjectToChannel.Add(_deviceInstance, new Dictionary<BacnetObjectTypes, Dictionary<uint, MqttClientChannel>>());
                        }
                        if (!_mapBacnetClientObjectToChannel[_deviceInstance].ContainsKey(_objectType))
                        {
                            _mapBacnetClientObjectToChannel[_deviceInstance].Add(_objectType, new Dictionary<uint, MqttClientChannel>());
                        }
                        if (!_mapBacnetClientObjectToChannel[_deviceInstance][_objectType].ContainsKey(_instance))
                        {
                            _mapBacnetClientObjectToChannel[_deviceInstance][_objectType].Add(_instance, channel);
                        }

                    }
                }

            }

            // Each non-container profile gets a distinct list of shared-property names. Profiles
            // that share a ProfileId merge into one list.
            foreach (DeviceProfile profile in _Property_Profiles.Values)
            {
                // The try is inside the loop, so one failing profile is logged and skipped while
                // the remaining profiles are still processed.
                try
                {
                    if (profile.IsContainer) continue;

                    if (!_ProfileFields.ContainsKey(profile.ProfileId))
                    {
                        _ProfileFields.Add(profile.ProfileId, new List<string>());
                    }


                    // _ProfilesById is passed in so names can be collected across referenced
                    // profiles, which means that dictionary must be filled before this runs.
                    List<string> allSpNames = profile.DeviceProfiles_GetAllSpNamesForProfileChannel(_ProfilesById);
                    foreach (string spName in allSpNames)
                    {
                        if (!_ProfileFields[profile.ProfileId].Contains(spName))
                        {
                            _ProfileFields[profile.ProfileId].Add(spName);
                        }
                    }
                }
                catch (Exception _e)
                {
                    PrintMessageToDebugSp($"FillChannelMap() exception filling up _ProfileFields processing profile {profile.Name}: {_e.Message}", traceLog: true, false, 1);
                }
            }

            // Rebuilt from scratch after the topic and profile maps, and filled from the channel
            // and profile pairs below.
            _SpToChannelAndProfileFieldMap.Clear();

            // This nested loop visits every channel against every profile, but only pairs whose
            // ProfileIds are equal produce entries.
            foreach (MqttClientChannel channel in _Property_Channels.Values)
            {
                foreach (DeviceProfile profile in _Property_Profiles.Values)
                {
                    try
                    {
                        if (profile.IsContainer) continue;

                        if (profile.ProfileId.Equals(channel.ProfileId))
                        {
                            List<string> allSpNames = profile.DeviceProfiles_GetAllSpNamesForProfileChannel(_ProfilesById);
                            foreach (string spName in allSpNames)
                            {
                                // The profile field name is turned into a channel-specific
                                // internal name. Fields with no matching shared property are
                                // ignored.
                                string spNameFromDeviceField = Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromDeviceField(channel, spName);
                                SharedProperty fieldSP = SharedProperties.GetSharedPropertyByInternalName(spNameFromDeviceField);
                                if (fieldSP != null)
                                {
                                    Guid spId = SharedProperties.GetSharedPropertyByInternalName(spNameFromDeviceField).SPID.ID;
                                    // When two channels resolve to the same shared property, only
                                    // the first channel reached in iteration order is kept.
                                    if (!_SpToChannelAndProfileFieldMap.ContainsKey(spId))
                                    {
                                        _SpToChannelAndProfileFieldMap.Add(spId, new ChannelField()
                                        {
                                            channel = channel,
                                            profileFieldChannel = profile,
                                            fieldName = spName
                                        });
                                    }
                                }
                            }


                        }
                    }
                    catch (Exception _e)
                    {
                        // Errors are caught per channel and profile pair, so one failure does not
                        // stop the rest of the map from being built.
                        PrintMessageToDebugSp($"FillChannelMap() exception filling up _SpToChannelAndProfileFieldMap processing channel={channel.Name} profile={profile.Name}: {_e.Message}", traceLog: true, false, 1);
                    }
                }
            }


        }

        public override bool IsConnection()
        {
            return true;
        }

        public override int GetComponentLicenseValue()
        {
            return 200;
        }

        /// <summary>
        /// Declared size limit for the MQTT queue.
        /// </summary>
        int MqttQueueMaxSize = 5000;

        /// <summary>
        /// Pairs a raw payload with the channel it belongs to, so the queue consumer knows where
        /// the bytes go.
        /// </summary>
        class MqttQueueObject
        {
            public byte[] Raw;
            public MqttClientChannel Channel;
            public MqttQueueObject(MqttClientChannel channel, byte[] raw)
            {
                this.Channel = channel;
                this.Raw = raw;
            }
        }

        /// <summary>
        /// ConcurrentQueue allows enqueue and dequeue from different threads without an outside
        /// lock.
        /// </summary>
        ConcurrentQueue<MqttQueueObject> _mqttQueue = new ConcurrentQueue<MqttQueueObject>();
        object mqttQueueRunningLock = new object();
        bool DriverActivated = true;
        int ExplicitPublishCheckIntervalAtStartup = 5000;
        int ExplicitPublishCheckIntervalAtRuntime = 60000;
        int VerboseLevel = 1;

        string compId = "";
        string compName = "";
        /// <summary>
        /// A System.Timers.Timer with a 500 ms interval. Channels waiting for JSON generation are
        /// collected in the list below it.
        /// </summary>
        Timer delayTimerJsonGeneration = new Timer(500);
        List<MqttClientChannel> _channelsToGenerateJsonFor = new List<MqttClientChannel>();

        Dictionary<int, DeviceProfile> _ProfilesById = new Dictionary<int, DeviceProfile>();
        /// <summary>
        /// Pairs a driver-connect network packet with its target channel, queued in _cytezaQueue.
        /// </summary>
        class CytezaQueueObject
        {
            public DriverConnectNetPacket packet;
            public MqttClientChannel channel;
            public CytezaQueueObject() { }
        }
        ConcurrentQueue<CytezaQueueObject> _cytezaQueue = new ConcurrentQueue<CytezaQueueObject>();
        Guid _lastMasterGuid = Guid.Empty;
        int _lastMinute = -1;
        /// <summary>
        /// Maps a shared-property ID to the channel, profile and field it was resolved from during
        /// FillChannelMap.
        /// </summary>
        Dictionary<Guid, ChannelField> _SpToChannelAndProfileFieldMap = new Dictionary<Guid, ChannelField>();

        /// <summary>
        /// The profile in profileFieldChannel is the one whose ProfileId matched the channel, and
        /// fieldName is the unresolved profile field name.
        /// </summary>
        class ChannelField
        {
            public MqttClientChannel channel;
            public DeviceProfile profileFieldChannel;
            public string fieldName;
            public ChannelField() { }
        }

        /// <summary>
        /// Keyed by ProfileId. Each list holds distinct shared-property names and is filled only
        /// for non-container profiles.
        /// </summary>
        Dictionary<string, List<string>> _ProfileFields = new Dictionary<string, List<string>>();

    }
}
