/*
 * Holds the settings for an MJPEG camera display (URL, user name, password, frame rate) as
 * registered component properties and mirrors them into a CameraSetting object that the view binds
 * to through the Setting property. Property edits arrive through TriggerValue, which updates the
 * stored property, patches Setting and republishes it with a ChangedPropertyEnum marker through
 * SetSettings. Packets from the component model arrive in DataReceivedFromComponentModel and
 * either change IsPaused or replace Setting outright, while SendUrl pushes the current Setting to
 * the model. Page switches stop playback and save the previous IsPaused value so it can be
 * restored when the component's page is shown again.
 */
using DevExpress.Xpf.Core.Commands;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.DataPackets;
using Sydefen.DataPackets.MJpegDecoder;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.WpfUtils;
using System;
using System.Windows.Input;

namespace Sydefen.ComponentProvider.ViewModelVisible.MJpegDecoder
{
    /// <summary>
    /// The camera properties must be registered in InitStaticProperties before their getters are
    /// read, because each getter casts the stored value to the type registered there.
    /// </summary>
    public class MJpegDecoderViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// Starts true, so the video is paused until a packet, a page return or leaving simulation
        /// changes it; unlike the camera fields it lives in a plain field, not the property store.
        /// </summary>
        private bool _IsPaused = true;
        /// <summary>
        /// Set while another page is shown, so that PageSwitchOccurs knows a later return to this
        /// page must restore the saved state.
        /// </summary>
        private bool bStoppedByPageSwitch;
        /// <summary>
        /// Holds the IsPaused value captured on leaving the page: true means the video stays
        /// stopped on return, false means StartVideo is called.
        /// </summary>
        private bool _PageSwitchRunningState;
        public ICommand SendUrlCommand { get; private set; }

        /// <summary>
        /// Backed by the registered property store rather than a field; the string cast matches the
        /// string type given to AddProperty.
        /// </summary>
        public string IpCamUrl
        {
            get
            {
                return (string)GetValue("IpCamUrl");
            }
            set
            {
                SetValue("IpCamUrl", value);
                OnPropertyChanged("IpCamUrl");
            }
        }

        public string Username
        {
            get
            {
                return (string)GetValue("Username");
            }
            set
            {
                SetValue("Username", value);
                OnPropertyChanged("Username");
            }
        }
        public string Password
        {
            get
            {
                return (string)GetValue("Password");
            }
            set
            {
                SetValue("Password", value);
                OnPropertyChanged("Password");
            }
        }
        /// <summary>
        /// Unboxes with (int), so the stored value must be a boxed int; it is registered with a
        /// default of 5.
        /// </summary>
        public int FramesPerSecond
        {
            get
            {
                return (int)GetValue("FramesPerSecond");
            }
            set
            {
                SetValue("FramesPerSecond", value);
                OnPropertyChanged("FramesPerSecond");
            }
        }

        /// <summary>
        /// The setter raises the IsPaused notification on every assignment, even when the value
        /// does not change.
        /// </summary>
        public bool IsPaused
        {
            get
            {
                return _IsPaused;
            }
            set
            {
                _IsPaused = value;
                OnPropertyChanged("IsPaused");
            }
        }
        private CameraSetting _Setting = new CameraSetting();
        /// <summary>
        /// The setter raises no notification; SetSettings raises the Setting change after replacing
        /// the reference.
        /// </summary>
        public CameraSetting Setting
        {
            get
            {
                return _Setting;
            }
            set
            {
                _Setting = value;
            }
        }

        /// <summary>
        /// Registers the four camera properties with their defaults, then builds Setting from
        /// whatever the getters return right after registration, marking every field as changed.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("IpCamUrl", typeof(string), 0, string.Empty);
            AddProperty("Username", typeof(string), 0, string.Empty);
            AddProperty("Password", typeof(string), 0, string.Empty);
            AddProperty("FramesPerSecond", typeof(int), 0, 5);
            // The command parameter is ignored; SendUrl always sends the current Setting.
            SendUrlCommand = new DelegateCommand<object>(SendUrl);

            SetCameraSettings(new CameraSetting()
            {
                changedProperty = ChangedPropertyEnum.All,
                Url = IpCamUrl,
                Username = Username,
                FramesPerSecond = FramesPerSecond,
                Password = Password,
            });
        }
        /// <summary>
        /// Rebuilds Setting from the property values as they stand after base.AfterLoad, again
        /// marking every field as changed.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            SetCameraSettings(new CameraSetting()
            {
                changedProperty = ChangedPropertyEnum.All,
                Url = IpCamUrl,
                Username = Username,
                FramesPerSecond = FramesPerSecond,
                Password = Password,
            });
        }
        /// <summary>
        /// Copies URL, password and user name from the argument into the existing Setting, takes
        /// the frame rate from the FramesPerSecond property, then republishes with the All marker.
        /// </summary>
        private void SetCameraSettings(CameraSetting setting)
        {
            Setting.Url = setting.Url;
            Setting.Password = setting.Password;
            Setting.Username = setting.Username;
            Setting.FramesPerSecond = FramesPerSecond;
            Setting.changedProperty = ChangedPropertyEnum.All;
            SetSettings(ChangedPropertyEnum.All);
        }

        /// <summary>
        /// Marks changedProperty on the current object, then replaces the Setting reference with
        /// what Clone() returns; because of the as cast, a result that is not a CameraSetting would
        /// leave Setting null.
        /// </summary>
        private void SetSettings(ChangedPropertyEnum changedProperty = ChangedPropertyEnum.All)
        {
            Setting.changedProperty = changedProperty;
            Setting = Setting.Clone() as CameraSetting;
            OnPropertyChanged("Setting");
        }

        /// <summary>
        /// Sends the current Setting to the model as an UrlReceived packet addressed by this
        /// component's ID; exceptions are logged and not rethrown.
        /// </summary>
        private void SendUrl(object param)
        {
            try
            {
                MJpegDecoderTCDP data = new MJpegDecoderTCDP(ID);
                data.Setting = Setting;
                data.DataTypeSended = SendedData.UrlReceived;
                LayerCommunicationFacade.Singleton.SendDataToModel(data);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Leaving simulation always pauses the video.
        /// </summary>
        public override void SimulationOff()
        {
            base.SimulationOff();
            
            IsPaused = true;
        }

        /// <summary>
        /// Compares only the PageID part of the given ID with this component's own. Example:
        /// leaving the page while playing saves false and stops the video; on return the flag is
        /// set with a saved false, so StartVideo runs and the flag is cleared.
        /// </summary>
        public override bool PageSwitchOccurs(PPCID ppcid, bool WithLogin, PPCID ID = default, bool RespectVisibleRight = false)
        {
            bool result = base.PageSwitchOccurs(ppcid, WithLogin, default(PPCID), false);

            if (this.ID.PageID.Equals(ppcid.PageID))
            {
                if (bStoppedByPageSwitch && _PageSwitchRunningState)
                {
                    StopVideo();
                }
                else if (bStoppedByPageSwitch && !_PageSwitchRunningState)
                {
                    StartVideo();
                }
                bStoppedByPageSwitch = false;
            }
            else
            {
                // The state is saved only on the first switch away, so a later switch between
                // other pages does not overwrite it with the paused state StopVideo just set.
                if (!bStoppedByPageSwitch)
                {
                    _PageSwitchRunningState = this.IsPaused;
                }
                StopVideo();
                bStoppedByPageSwitch = true;
            }

            return result;

        }

        /// <summary>
        /// Packets that are not MJpegDecoderTCDP are ignored once the base class has handled them;
        /// any exception while handling is logged and swallowed.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            try
            {
                MJpegDecoderTCDP CurrentTCDP = value as MJpegDecoderTCDP;
                if (CurrentTCDP == null)
                {
                    return;
                }
                switch (CurrentTCDP.DataTypeSended)
                {
                    case SendedData.StartStop:
                        IsPaused = CurrentTCDP.StartStop;
                        break;
                    case SendedData.UrlReceived:
                        // Takes the packet's Setting object itself, then SetSettings swaps it for
                        // its clone and raises the change.
                        Setting = CurrentTCDP.Setting;
                        SetSettings();
                        IsPaused = false;
                        break;
                    case SendedData.CameraSettings:
                        if (AppFunctions.IsClient() && !ApplicationState.Singleton.SelectedPage.IsEmpty())
                        {
                            IsPaused = CurrentTCDP.StartStop;
                        }
                        else
                        {
                            IsPaused = CurrentTCDP.StartStop;
                        }
                        // A null Setting in the packet leaves the current one in place.
                        if (CurrentTCDP.Setting != null)
                        {
                            Setting = CurrentTCDP.Setting;
                            SetSettings();
                        }

                        // In the editor with no simulation running, the video stays paused
                        // whatever the packet said.
                        if (AppFunctions.IsEditor() && !ComponentModelFacade.Singleton.IsSimulationOn())
                        {
                            IsPaused = true;
                        }

                        break;
                    default:
                        break;
                }
            }

            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void StartVideo()
        {
            if (!_IsPaused)
            {
                _IsPaused = true;
                OnPropertyChanged("IsPaused");
                return;
            }

            IsPaused = false;
        }
        /// <summary>
        /// When already paused, it raises a false-then-true pair of IsPaused notifications so that
        /// bound listeners see a transition and end up stopped; otherwise it sets paused once.
        /// </summary>
        private void StopVideo()
        {
            if (_IsPaused)
            {
                _IsPaused = false;
                OnPropertyChanged("IsPaused");
                _IsPaused = true;
                OnPropertyChanged("IsPaused");
                return;
            }
            _IsPaused = true;
            OnPropertyChanged("IsPaused");
        }

        /// <summary>
        /// For the four camera property names the base result is overwritten by the specific
        /// handler; any other name keeps the base result.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool result = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            switch (sInternalPropertyName)
            {
                case "IpCamUrl":
                    result = TriggerIpCamUrl(Value, ref ErrorMessage);
                    break;
                case "Username":
                    result = TriggerUsername(Value, ref ErrorMessage);
                    break;
                case "Password":
                    result = TriggerPassword(Value, ref ErrorMessage);
                    break;
                case "FramesPerSecond":
                    result = TriggerFramesPerSecond(Value, ref ErrorMessage);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Values that are not an int, null included, are skipped and still return true; for an
        /// int, the store, Setting and the FramesPerSecond marker are updated.
        /// </summary>
        private bool TriggerFramesPerSecond(object value, ref string ErrorMessage)
        {
            bool result = true;
            try
            {
                int? intVon = value as int?;
                if (intVon.HasValue)
                {
                    FramesPerSecond = intVon.Value;
                    Setting.FramesPerSecond = FramesPerSecond;
                    SetSettings(ChangedPropertyEnum.FramesPerSecond);
                }
            }
            catch (Exception ex)
            {
                result = false;
                SimpleTrace.Error(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// A value that is not a string becomes null through as, and that null is stored as the
        /// URL.
        /// </summary>
        private bool TriggerIpCamUrl(object value, ref string ErrorMessage)
        {
            bool result = true;
            try
            {
                string url = value as string;
                IpCamUrl = url;
                Setting.Url = url;
                SetSettings(ChangedPropertyEnum.IpUrl);
            }
            catch (Exception ex)
            {
                result = false;
                SimpleTrace.Error(ex.ToString());
            }
            return result;
        }
        private bool TriggerUsername(object value, ref string ErrorMessage)
        {
            bool result = true;
            try
            {
                string username = value as string;
                Username = username;
                Setting.Username = username;
                SetSettings(ChangedPropertyEnum.Username);
            }
            catch (Exception ex)
            {
                result = false;
                SimpleTrace.Error(ex.ToString());
            }
            return result;
        }
        private bool TriggerPassword(object value, ref string ErrorMessage)
        {
            bool result = true;
            try
            {
                string password = value as string;
                Password = password;
                Setting.Password = password;
                SetSettings(ChangedPropertyEnum.Password);
            }
            catch (Exception ex)
            {
                result = false;
                SimpleTrace.Error(ex.ToString());
            }
            return result;
        }
    }
}
