/*
 * Presents the light scenes of one display component and sends the user's edits, saves, recalls,
 * deletes and import or export requests to the component model as command packets through the
 * communication facade. LightSceneDisplayTCDP packets from the model rebuild the scene list and
 * store the channel snapshot that new scenes are copied from. The lock arrives by three routes:
 * the registered Locked property, TriggerValue for "Locked", and a LockCommandPacket from the
 * model. bLocked combines the lock with the user's authorization, while IsLockedBySp follows the
 * lock alone.
 */
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using LightSceneDisplayPackets = Sydefen.DataPackets.LightSceneDisplayPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.WPF;
using Sydefen.Layer.Communication.Facade;
using Sydefen.ComponentProvider.LightSceneActivation;
using Sydefen.Components.Resources;
using Sydefen.Utils.WpfUtils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Sydefen.ComponentProvider.ViewModelVisible.LightSceneDisplayViewModel
{
    public class LightSceneDisplayViewModel : SydefenVisibleComponentViewModel
    {
        #region Private fields

        /// <summary>
        /// Replaced as a whole when scene data arrives and not edited in place; it stays null until
        /// the first scene packet, and LightScenes turns that null into an empty sequence.
        /// </summary>
        ObservableCollection<LightSceneScenarioViewModel> _LightScenes;
        LightSceneScenarioViewModel _SelectedLightScene;
        /// <summary>
        /// Holds the last channel snapshot, taken from a data packet or from the channel-state
        /// reply; IsConnected reports whether it has been set.
        /// </summary>
        IEnumerable<LightSceneChannelPacket> _Channels;
        private bool _bLocked;

        #endregion Private fields

        #region Public fields

        public IEnumerable<LightSceneScenarioViewModel> LightScenes
        {
            get { return _LightScenes ?? Enumerable.Empty<LightSceneScenarioViewModel>(); }
        }

        public LightSceneScenarioViewModel SelectedLightScene
        {
            get
            {
                return _SelectedLightScene;
            }
            set
            {
                _SelectedLightScene = value;
                RaisePropertyChanged(() => SelectedLightScene);
            }
        }

        public bool Locked
        {
            get { return (bool)GetValue("Locked"); }
            set { SetValue("Locked", value); }
        }

        public bool IsConnected
        {
            get { return _Channels != null; }
        }

        /// <summary>
        /// True when the component is locked, or when it is unlocked but the user lacks usable
        /// authorization; Locked, by contrast, holds only the lock itself.
        /// </summary>
        public bool bLocked
        {
            get { return _bLocked; }
            set
            {
                _bLocked = value;
                OnPropertyChanged("bLocked");
            }
        }

        #endregion Public fields

        #region Constructur

        public LightSceneDisplayViewModel()
            : base()
        {
        }

        #endregion Constructor

        #region Sydefen Component communication

        /// <summary>
        /// Called after all the connections are initialized 
        /// and before property check, but after ComponetModel and ViewModel are created.
        /// Create properties which needs to be initialized here but after connection properties has been initialized.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("Locked", typeof(bool), 0, false);
            // Copies the lock as read back from the store; authorization is combined in later, in
            // AfterLoad and when a LockCommandPacket arrives.
            bLocked = Locked;
            SetRightsActivationFlags();
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            if (Locked)
            {
                base.IsLockedBySp = Visibility.Visible;
            }
            else
            {
                base.IsLockedBySp = Visibility.Collapsed;
            }

            SetRightsActivationFlags();
            bLocked = Locked;

            // When unlocked, bLocked follows authorization instead. Example: Locked false with no
            // usable authorization gives bLocked true, and Locked true gives bLocked true whatever
            // the rights.
            if (!Locked)
            {
                if (this.UsableAuthorization(Rights))
                {
                    bLocked = false;
                }
                else
                {
                    bLocked = true;
                }
            }
        }

        private void SetRightsActivationFlags()
        {
            // Set here and again in AfterLoad after base.AfterLoad, so 7 is the value in effect
            // once loading completes.
            Rights.ActivationFlags = (byte)7;
        }

        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);

            // Null and packets of any other type end processing after the base handler.
            LightSceneDisplayTCDP eVal = value as LightSceneDisplayTCDP;

            if (eVal == null)
            {
                return;
            }

            try
            {
                // Channel-refresh packets leave the scene list alone. Other packets rebuild it
                // from new view models sorted by ID, so the previous view-model instances are
                // dropped.
                if (!eVal.IsChannelRefreshPacket && eVal.LightScenes != null)
                {
                    _LightScenes = new ObservableCollection<LightSceneScenarioViewModel>(eVal.LightScenes.Select(x => new LightSceneScenarioViewModel(x)).OrderBy(c => c.ID));
                }

                if (eVal.Channels != null)
                {
                    // ToList materializes the packet's sequence once, so later enumeration works
                    // on this copy.
                    _Channels = eVal.Channels.ToList();
                }

                // Both notifications are raised for every accepted packet, even when neither value
                // changed.
                RaisePropertyChanged(() => LightScenes);
                RaisePropertyChanged(() => IsConnected);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Builds a scene that is neither added to LightScenes nor sent anywhere;
        /// UpdateNewCreatedLightScene is the method here that sends a new scene with the SaveNew
        /// action.
        /// </summary>
        public LightSceneScenarioViewModel CreateNewLightScene()
        {
            // Starts the async refresh without awaiting it. The code below reads _Channels as it
            // stands now, so the new scene copies the reply only if it has already been stored,
            // and the previously received channels otherwise.
            GetActualChannelState();

            // Each channel is copied with the third constructor argument set to the inverse of
            // IgnoreChannel; while no channels have been received, the scene gets an empty list.
            var channelList = _Channels != null
                ? _Channels.Select(x => new LightSceneScenarioChannelPacket(x.ID, x.Channel, !x.IgnoreChannel, x.Value, x.DtpDotNetValue, x.SortOrder)).ToList()
                : new List<LightSceneScenarioChannelPacket>();

            string newSceneName = ResourceCache.Instance.GetString("LIGHTSCENEDISPLAYCONTROL", "LIGHTSCENEDISPLAYCONTROL_DefaultSceneName");

            // Picks the smallest non-negative ID not used by a current scene. With scene IDs 0, 1
            // and 3 the loop stops at 2; with no scenes it returns 0.
            int countId = 0;

            while (LightScenes.Any(c => c.ID == countId))
            {
                countId += 1;
            }

            var channelProperty = new LightSceneScenarioPacket(countId,
                newSceneName,
                channelList);

            return new LightSceneScenarioViewModel(channelProperty);
        }

        /// <summary>
        /// Async void: callers cannot await it, so a failed request is caught and logged here.
        /// </summary>
        private async void GetActualChannelState()
        {
            try
            {
                var request = new LightSceneDisplayPackets.LightSceneChannelStateRequestPacket(ID);

                var answerPacket = await LayerCommunicationFacade.Singleton.SendDataToModelWithReturn(request);

                var result = answerPacket as LightSceneDisplayPackets.LightSceneChannelStateRequestPacket;

                // A null reply or a reply of any other type leaves _Channels unchanged;
                // IsConnected is not re-notified here.
                if (result != null)
                {
                    _Channels = result.Channels;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// UpdateLightScene, UpdateNewCreatedLightScene and SaveLightScene send the whole scene
        /// packet with the actions Update, SaveNew and SaveExisting respectively. Only Update and
        /// SaveExisting log a user action, and send failures are logged with the exception message
        /// alone.
        /// </summary>
        public void UpdateLightScene(LightSceneScenarioViewModel viewModel)
        {
            try
            {
                LightSceneUpdateCommandPacket updateStruct = new LightSceneUpdateCommandPacket(ID)
                {
                    Action = LightSceneUpdateCommandPacket.ActionType.Update,
                    LightScene = viewModel.LightScene
                };

                LayerCommunicationFacade.Singleton.SendCommandToModel(updateStruct);

                 base.LogUserAction("ScenarioChanged", "");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("LightSceneDisplayViewModel: Failed to send command to model. {0}", ex.Message));
            }
        }

        public void UpdateNewCreatedLightScene(LightSceneScenarioViewModel viewModel)
        {
            try
            {
                LightSceneUpdateCommandPacket updateStruct = new LightSceneUpdateCommandPacket(ID)
                {
                    Action = LightSceneUpdateCommandPacket.ActionType.SaveNew,
                    LightScene = viewModel.LightScene
                };

                LayerCommunicationFacade.Singleton.SendCommandToModel(updateStruct);
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }

        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromComponentModel(value);

            if (value == null) return;

            try
            {
                // Compares exact types rather than using is, so a type derived from
                // LockCommandPacket is not handled here.
                if (value.GetType() == typeof(LockCommandPacket))
                {
                    LockCommandPacket packet = (LockCommandPacket)value;

                    Locked = packet.LockState;
                    // Recomputes bLocked with the same rule as AfterLoad: unlocked follows
                    // authorization, and locked is always true.
                    if (!Locked)
                    {
                        bLocked = !this.UsableAuthorization(Rights);
                    }
                    else
                    {
                        bLocked = Locked;
                    }
                    RaisePropertyChanged(() => IsConnected);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            var result = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            try
            {
                // Only "Locked" replaces the base result; all other names return it unchanged.
                if (sInternalPropertyName == "Locked")
                {
                    result = TriggerLockedValue(Value, ref ErrorMessage);
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }

            return result;
        }

        /// <summary>
        /// Convert.ToBoolean accepts a bool, a string such as "true" or "False", or a number where
        /// nonzero means true. An unparsable string throws, which makes this return false with the
        /// exception message in ErrorMessage.
        /// </summary>
        private bool TriggerLockedValue(object value, ref string ErrorMessage)
        {
            var res = true;

            try
            {
                Locked = Convert.ToBoolean(value);

                if (Locked)
                {
                    base.IsLockedBySp = Visibility.Visible;
                }
                else
                {
                    base.IsLockedBySp = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                res = false;
                ErrorMessage = ex.Message;
            }

            return res;
        }

        public void SaveLightScene(LightSceneScenarioViewModel viewModel)
        {
            try
            {
                LightSceneUpdateCommandPacket updateStruct = new LightSceneUpdateCommandPacket(ID)
                {
                    Action = LightSceneUpdateCommandPacket.ActionType.SaveExisting,
                    LightScene = viewModel.LightScene
                };

                LayerCommunicationFacade.Singleton.SendCommandToModel(updateStruct);

                base.LogUserAction("ScenarioSaved", "");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("LightSceneDisplayViewModel: Failed to send command to model. {0}", ex.Message));
            }

        }

        /// <summary>
        /// Recall and Delete send only the scene ID with the action, not the scene data.
        /// </summary>
        public void RecallLightScene(LightSceneScenarioViewModel viewModel)
        {
            try
            {
                LightSceneActionCommandPacket updateStruct = new LightSceneActionCommandPacket(ID)
                {
                    Action = LightSceneActionCommandPacket.ActionType.Recall,
                    LightSceneID = viewModel.ID
                };
                LayerCommunicationFacade.Singleton.SendCommandToModel(updateStruct);

                base.LogUserAction("ScenarioCalled", "");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("LightSceneDisplayViewModel: Failed to send command to model. {0}", ex.Message));
            }
        }

        public void DeleteLightScene(LightSceneScenarioViewModel viewModel)
        {
            try
            {
                LightSceneActionCommandPacket updateStruct = new LightSceneActionCommandPacket(ID)
                {
                    Action = LightSceneActionCommandPacket.ActionType.Delete,
                    LightSceneID = viewModel.ID
                };
                LayerCommunicationFacade.Singleton.SendCommandToModel(updateStruct);

                base.LogUserAction("ScenarioDeleted", "");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("LightSceneDisplayViewModel: Failed to send command to model. {0}", ex.Message));
            }
        }

        /// <summary>
        /// The import flag picks the action; the same "ScenarioExported" user action is logged for
        /// both directions.
        /// </summary>
        public void ImportExportScenes(string path, bool import)
        {
            try
            {
                LightSceneImportCommandPacket importStruct = new LightSceneImportCommandPacket(ID)
                {
                    Action = import ? LightSceneImportCommandPacket.ActionType.Import : LightSceneImportCommandPacket.ActionType.Export,
                    Path = path
                };
                LayerCommunicationFacade.Singleton.SendCommandToModel(importStruct);

                base.LogUserAction("ScenarioExported", "");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("LightSceneDisplayViewModel: Failed to send command to model. {0}", ex.Message));
            }
        }

        public void RefreshChannelsCollectionBeforeConfigure()
        {
        }

        #endregion Sydefen Component communication
    }
}
