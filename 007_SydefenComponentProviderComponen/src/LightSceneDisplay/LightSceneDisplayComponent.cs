/*
 * Links a light-scene display view to a light-scene editor through one shared property that
 * carries LightSceneToEditorData. Commands from the view (add, edit, save, recall, delete, import,
 * export) each become a single request object sent on that property. Incoming values are split by
 * action. Channel-refresh values only update the cached channel state, while any other value is
 * kept as the last scene data and pushed to the view. Snapshot requests rebuild a packet from that
 * last data, and channel-state requests from the view are answered synchronously from the cached
 * channels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.DataPackets;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Definitions.LightScene;
using Sydefen.DataPackets.LightSceneDisplayPackets;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.LightSceneDisplay
{
    public class LightSceneDisplayComponent : SydefenVisibleComponent
    {
        private SharedProperty _SPInOutLightScene;
        private SharedProperty _SPInLock;

        /// <summary>
        /// Holds the last non-refresh value from the shared property. It stays null until the first
        /// one arrives, which makes GetActualValue fall back to an empty display packet.
        /// </summary>
        private LightSceneToEditorData _LastReceivedLightSceneData;

        /// <summary>
        /// Holds the channel list most recently received by either branch of
        /// SPInOutLightSceneReceived. DataReceivedFromViewModelWithReturn hands this same list
        /// object to the view.
        /// </summary>
        private List<LightSceneChannelPacket> _ActualStateOfChannels = new List<LightSceneChannelPacket>();

        public LightSceneDisplayComponent()
        {
            IsLockable = true;
        }
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // SPInOutLightSceneReceived is registered as the handler for incoming values. Every
            // outgoing request below is also sent on this property, so InitStaticProperties must
            // run before any command is handled.
            _SPInOutLightScene = SharedProperties.AddSharedProperty(GetID, "LightSceneDisplaySP", typeof(LightSceneToEditorData), new Type[] { typeof(LightSceneToEditorData) },
                SPInOutLightSceneReceived,
                null, true, false);
        }

        private void SPInOutLightSceneReceived(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                // A value of another type throws here, and a null value throws when Action is
                // read. Both are only logged, and the cached fields stay unchanged.
                var receivedData = (LightSceneToEditorData)value;

                if (receivedData.Action != LightSceneToEditorData.LightSceneEditorActionRequests.PassActualChesultToConnectedElements)
                {
                    // The data is stored before sending so GetActualValue sees the same data.
                    // SendDataToViewModel catches its own errors, so the channel cache is still
                    // updated if the push fails.
                    _LastReceivedLightSceneData = receivedData;
                    SendDataToViewModel(_LastReceivedLightSceneData);
                    _ActualStateOfChannels = _LastReceivedLightSceneData.Channels;
                }
                else
                {
                    // Refresh values only replace the cached channels. The view is not notified
                    // and the last scene data is kept.
                    _ActualStateOfChannels = receivedData.Channels;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            SydefenDataPacket edp = null;
            if (_LastReceivedLightSceneData != null)
            {
                // Forcing the action away from PassActualChesultToConnectedElements makes
                // PrepareDataPacket take its full-scene branch. This changes the stored object
                // itself, not a copy.
                _LastReceivedLightSceneData.Action = LightSceneToEditorData.LightSceneEditorActionRequests.Unknown;

                edp = PrepareDataPacket(_LastReceivedLightSceneData);
            }
            else
            {
                edp = new LightSceneDisplayTCDP(ID);
            }

            SetVisibility(edp);
            return edp;
        }

        private void SPHandler_Locked(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            bool lockState = false;
            try
            {
                // Non-boolean values are ignored without a log entry. A null value throws on
                // GetType and is logged.
                if (SydefenTypeChecker.IsBool(value.GetType()))
                {
                    lockState = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    SendLockStateToViewModel(lockState);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("TouchInput - Error converting Shared Property <Value>: " + ex.ToString());
            }
        }

        private void SendLockStateToViewModel(bool lockState)
        {
            SydefenCommandPacket cp = new LockCommandPacket() { ID = ID, LockState = lockState };
            try
            {
                ((ILayerCommunication)LayerCommunicationFacade.Singleton).SendCommandToView(cp);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("TouchInput: " + ex.ToString());
            }
        }

        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromViewModel(value);
            if (value is LightSceneUpdateCommandPacket)
            {
                LightSceneUpdateCommandPacket updateValue = (LightSceneUpdateCommandPacket)value;
                // An update packet's Recall maps to SaveLightScene, which asks the editor for
                // SaveState. A LightSceneActionCommandPacket's Recall asks for RecallState
                // instead. Any other update action returns without further work.
                switch (updateValue.Action)
                {
                    case LightSceneUpdateCommandPacket.ActionType.Edit:
                    case LightSceneUpdateCommandPacket.ActionType.Add:
                        UpdateLightScene(((LightSceneUpdateCommandPacket)value).LightScene,
                            ((LightSceneUpdateCommandPacket)value).Action);
                        break;
                    case LightSceneUpdateCommandPacket.ActionType.Recall:
                        SaveLightScene(((LightSceneUpdateCommandPacket)value).LightScene);
                        break;
                    default:
                        return;
                }
            }
            else if (value is LightSceneActionCommandPacket)
            {
                var actionValue = (LightSceneActionCommandPacket)value;
                switch (actionValue.Action)
                {
                    case LightSceneActionCommandPacket.ActionType.Delete:
                        DeleteLightScene(actionValue.LightSceneID);
                        break;
                    case LightSceneActionCommandPacket.ActionType.Recall:
                        RecallLightScene(actionValue.LightSceneID);
                        break;
                }
            }
            else if (value is LightSceneImportCommandPacket)
            {
                var actionValue = (LightSceneImportCommandPacket)value;
                // Any action other than Import is sent as an export request.
                ImportLightScenes(actionValue.Path, actionValue.Action == LightSceneImportCommandPacket.ActionType.Import);
            }
            return;
        }

        private void UpdateLightScene(LightSceneScenarioPacket lightScene, LightSceneUpdateCommandPacket.ActionType updateType)
        {
            try
            {
                // Each channel's Selected flag becomes the inverse Ignore flag, and
                // PrepareDataPacket applies the reverse mapping when sending scenes back. A null
                // lightScene or Channels throws here and is logged, and nothing is sent.
                var lightSceneConfig = new LightSceneConfig(lightScene.Name, lightScene.ID, lightScene.Channels.Select(x =>
                    new LightSceneChannel(x.Name)
                    {
                        ID = x.ID,
                        Ignore = !x.Selected,
                        Value = x.Value,
                        DotNetValue = x.DotNetValue
                    }).ToList());

                // Add requests AddNewLightScene; Edit, the only other case that reaches this
                // method, requests UpdateExistingLightScene.
                var lightEditorData = new LightSceneToEditorData
                {
                    Action = updateType == LightSceneUpdateCommandPacket.ActionType.Add ?
                        LightSceneToEditorData.LightSceneEditorActionRequests.AddNewLightScene :
                        LightSceneToEditorData.LightSceneEditorActionRequests.UpdateExistingLightScene,
                    LightScenes = new List<LightSceneConfig> { lightSceneConfig }
                };

                // Patching runs before the send so the values go out already converted. Its
                // failures are logged inside the method and do not stop the send below.
                PatchValuesInLightSceneConfig(lightEditorData.LightScenes);






                _SPInOutLightScene.SendValue(lightEditorData);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("LightSceneDisplayComponent: Failed to send data to LightScene. {0}", ex.Message));
            }
        }

        private void PatchValuesInLightSceneConfig(List<LightSceneConfig> lightSceneConfigList)
        {
            try
            {
                foreach (var lightSceneConfig in lightSceneConfigList)
                {
                    foreach (var lsc in lightSceneConfig.Channels)
                    {
                        // The type is matched by its full name as a string, and a match has Value
                        // rebuilt from DotNetValue through ToDataPointValue. A channel with a null
                        // Value throws here, which ends the loop and leaves later channels
                        // unpatched.
                        if(lsc.Value.GetType().FullName == "Sydefen.Definitions.DataPoint.DataPointValue")
                        {
                            lsc.Value = lsc.DotNetValue.ToDataPointValue();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                return;
            }
        }

        private void SaveLightScene(LightSceneScenarioPacket lightScene)
        {
            try
            {
                // Only the name and id are sent; the request carries no channel values, and FromUI
                // is false.
                var lightSceneConfig = new LightSceneConfig(lightScene.Name, lightScene.ID);

                var lightEditorData = new LightSceneToEditorData
                {
                    FromUI = false,
                    Action = LightSceneToEditorData.LightSceneEditorActionRequests.SaveState,
                    LightScenes = new List<LightSceneConfig> { lightSceneConfig }
                };

                _SPInOutLightScene.SendValue(lightEditorData);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("LightSceneDisplayComponent: Failed to send data to LightScene. {0}", ex.Message));
            }
        }

        private void RecallLightScene(int lightSceneID)
        {
            try
            {
                // Recall identifies the scene by id alone, with a null name; DeleteLightScene
                // builds its request the same way.
                var lightSceneConfig = new LightSceneConfig(null, lightSceneID);

                var lightEditorData = new LightSceneToEditorData
                {
                    Action = LightSceneToEditorData.LightSceneEditorActionRequests.RecallState,
                    LightScenes = new List<LightSceneConfig> { lightSceneConfig }
                };

                _SPInOutLightScene.SendValue(lightEditorData);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("LightSceneDisplayComponent: Failed to send data to LightScene. {0}", ex.Message));
            }
        }

        private void DeleteLightScene(int lightSceneID)
        {
            try
            {
                var lightSceneConfig = new LightSceneConfig(null, lightSceneID);

                var lightEditorData = new LightSceneToEditorData
                {
                    Action = LightSceneToEditorData.LightSceneEditorActionRequests.DeleteLightScene,
                    LightScenes = new List<LightSceneConfig> { lightSceneConfig }
                };

                _SPInOutLightScene.SendValue(lightEditorData);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("LightSceneDisplayComponent: Failed to send data to LightScene. {0}", ex.Message));
            }
        }

        private void ImportLightScenes(string path, bool import)
        {
            try
            {
                // Import and export carry only the path, with no LightScenes list.
                var lightSceneConfig = new LightSceneToEditorData
                {
                    Action = import
                        ? LightSceneToEditorData.LightSceneEditorActionRequests.Import
                        : LightSceneToEditorData.LightSceneEditorActionRequests.Export,
                    Path = path
                };

                _SPInOutLightScene.SendValue(lightSceneConfig);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("LightSceneDisplayComponent: Failed to send data to LightScene. {0}", ex.Message));
            }
        }

        private void SendDataToViewModel(LightSceneToEditorData lightSceneData)
        {
            try
            {
                var sendData = PrepareDataPacket(lightSceneData);

                SendDataToView(sendData);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("LightSceneDisplayComponent: Failed to send data to ViewMode. {0}", ex.Message));
                return;
            }
        }

        private LightSceneDisplayTCDP PrepareDataPacket(LightSceneToEditorData lightSceneData)
        {
            var TCDP = new LightSceneDisplayTCDP(ID);

            // Refresh data yields a packet with channels only and no scenes, flagged with
            // IsChannelRefreshPacket.
            if (lightSceneData.Action == LightSceneToEditorData.LightSceneEditorActionRequests.PassActualChesultToConnectedElements)
            {
                TCDP.LightScenes = null;
                TCDP.Channels = lightSceneData.Channels;
                TCDP.IsChannelRefreshPacket = true;
            }
            else
            {
                // Each config becomes a scenario packet, and each channel's Selected flag is set
                // to !Ignore with its sort order copied. A null LightScenes or Channels makes
                // Select or ToList throw; SendDataToViewModel catches and logs that.
                TCDP.LightScenes = lightSceneData.LightScenes.Select(x => new LightSceneScenarioPacket(x.Id, x.Name, x.Channels.Select(y =>
                    new LightSceneScenarioChannelPacket(y.ID, y.Name, !y.Ignore, y.Value, y.DotNetValue, y.SortOrder)).ToList())).ToList();
                // ToList gives the packet its own list instead of the editor data's list.
                TCDP.Channels = lightSceneData.Channels.ToList();
            }

            return TCDP;
        }

        public override SydefenDataPacket DataReceivedFromViewModelWithReturn(SydefenDataPacket value)
        {
            

            // A packet with the component id is returned for any input. Channels and Test are
            // filled only for channel-state requests, so other packet types get an otherwise empty
            // reply.
            LightSceneChannelStateRequestPacket dataToSend = new LightSceneChannelStateRequestPacket(GetID());
            if(value is LightSceneChannelStateRequestPacket)
            {
                dataToSend.Channels = _ActualStateOfChannels;
                dataToSend.Test = ID.ToString();
            }

            return dataToSend;
        }

        private void RequestChannelStateFromLightSceneComponent()
        {
            var req = new LightSceneToEditorData();
            // Values arriving on the property with this action take the channel-only branch of
            // SPInOutLightSceneReceived and are not pushed to the view.
            req.Action = LightSceneToEditorData.LightSceneEditorActionRequests.PassActualChesultToConnectedElements;
            _SPInOutLightScene.SendValue(req);
        }
    }
}
