/*
 * Runs a door-phone intercom panel. It owns one SIP softphone, one phone line and at most one
 * active call, and exposes their status, the camera settings and the video visibility as bindable
 * properties. Settings come from a stored configuration container or, in client mode, from a
 * per-component config file. HandleApplySettingsCommand copies them into fields, persists them and
 * rebuilds the registration. TurnOn creates the softphone, line, media handler and auto-hang-up
 * timer. Library call-state events then switch ringtones, attach media, choose which video is
 * shown and report ringing to the model, while the door and light buttons send tokens by TCP or
 * repeated DTMF.
 */
using DevExpress.Xpf.Core.Commands;
using Sydefen.DataPackets;
using Sydefen.ComponentModel;
using Sydefen.Definitions;
using Sydefen.Utils.WpfUtils;
using Sydefen.Definitions.DoorPhone;
using Sydefen.Definitions.VoIP;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.Settings;
using Sydefen.Utils.VoIP;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Ozeki.VoIP;
using System.IO;
using System.Timers;
using Ozeki.Media;
using Ozeki.VoIP.SDK;
using Ozeki.Common.Logger;
using Sydefen.DataPackets.MJpegDecoder;
using Ozeki.VoIP.Media;
using Ozeki.Media.Codec;

namespace Sydefen.ComponentProvider.ViewModelVisible.DoorPhone
{
    /// <summary>
    /// Also serves as the VoIP library's log sink through Append. Stored properties go through
    /// AddProperty, GetValue and SetValue; plain settings are kept in private fields.
    /// </summary>
    public class DoorPhoneViewModel : SydefenVisibleComponentViewModel, ILogger, IVoipClientMachineSettings
    {
        #region Constants

        private Guid guid;

        #region Callback-Properties

        /// <summary>
        /// Filled only by Append, which gives each entry the next value of counter as its Index.
        /// </summary>
        public ObservableList<LogEntry> LogEntries { get; private set; }

        #endregion

        #region Properties
        /// <summary>
        /// Created once by InitializeSoftPhone and reused across re-registrations; DeInitDoorphone
        /// closes it and sets it to null, so the next InitializeSoftPhone builds a new one.
        /// </summary>
        private ISoftPhone softPhone;
        /// <summary>
        /// Replaced on every CreatePhoneLine call. Stays null if creation throws, and
        /// RegisterPhoneLine and UnregisterPhoneLine then do nothing.
        /// </summary>
        private IPhoneLine phoneLine;
        /// <summary>
        /// The single active call, null when idle. It is set by an accepted incoming call,
        /// CallOrAccept or CallNumber, and cleared only by HangUpOrReject. While it is non-null,
        /// softphone_IncomingCall rejects every new incoming call.
        /// </summary>
        private IPhoneCall call;

        private DoorPhoneMediaHandler _doorPhoneMediaHandler;
        /// <summary>
        /// The setter raises a change notification, so views bound to the handler see the new
        /// instance after InitDoorPhoneMediaHandler and see null after DeInitDoorphone.
        /// </summary>
        public DoorPhoneMediaHandler doorPhoneMediaHandler
        {
            get => _doorPhoneMediaHandler;
            private set
            {
                _doorPhoneMediaHandler = value;
                OnPropertyChanged(nameof(doorPhoneMediaHandler));
            }
        }

        private string _StatusText = string.Empty;

        private string _Proxy = string.Empty;
        private string _DoorPhoneNumber = string.Empty;

        private int minPort = 5000;
        private int maxPort = 7000;
        private int sipPort = 5060;

        private Ozeki.VoIP.KeepAliveMode _AliveMode;
        private int _KeepAliveInterval = 60;
        private bool _AutoAnswer = false;

        private string _RingToneFilePath = string.Empty;
        private string _RingToneBackFilePath = string.Empty;
        private bool _RingToneOn = true;
        private bool _AudioCallOnly = false;

        /// <summary>
        /// True only while AfterLoad applies the stored container. HandleApplySettingsCommand then
        /// skips ChangeRegistration, because no softphone exists until TurnOn.
        /// </summary>
        private bool bAfterLoad = false;

        private string _DpIpCamUrl = string.Empty;
        private string _DpIpCamUsername = string.Empty;
        private string _DpIpCamPassword = string.Empty;

        /// <summary>
        /// Starts true. ShowIpVideo clears it and HideIpVideo sets it. Applying settings with an
        /// empty or unparseable camera URL forces it back to true.
        /// </summary>
        private bool _Pause = true;
        private int _DpIpCamFramesPerSecond = 5;

        /// <summary>
        /// Loopback unless settings replace it; InitializeSoftPhone passes this address to
        /// CreateSoftPhone.
        /// </summary>
        private System.Net.IPAddress _LocalIP = System.Net.IPAddress.Parse("127.0.0.1");
        private bool _AutoDetectNat = true;

        private DoorPhonePropertiesList _DpPropertiesList = new DoorPhonePropertiesList();

        private EibSRTPMode _SrtpMode = EibSRTPMode.Optional;
        private EibTransportType _TransportType = EibTransportType.UDPPreferred;

        /// <summary>
        /// One-shot once InitAutoHangupTimer has run. It starts when a call begins ringing and is
        /// stopped on answer, on hang-up, or by its own Elapsed handler.
        /// </summary>
        private System.Timers.Timer AutoHangUpTimer = new System.Timers.Timer();

        private string _CurrentCallState = string.Empty;
        private string _CurrentPhoneLineState = string.Empty;
        /// <summary>
        /// The last call state reported by the library, kept so the branches in
        /// call_CallStateChanged test a single value.
        /// </summary>
        private CallState callState;

        /// <summary>
        /// Milliseconds each DTMF tone is held by the send threads; DTMFPause is the gap after it.
        /// A three-digit key such as "12#" takes 3 × (85 + 25) = 330 ms per pass.
        /// </summary>
        private int DTMFDuration = 85;
        private int DTMFPause = 25;

        /// <summary>
        /// Created only in client mode by InitDoorPhoneSettingsManager and otherwise null. Every
        /// use in this class sits behind an IsClient check or a null check.
        /// </summary>
        private DoorPhoneComponentSettingsManager DpSettingsManager;

        /// <summary>
        /// Library-typed mirror of the stored EibDtmfSignalingMode. StartDtmfSignal uses it both
        /// for choosing local playback and as the mode passed to the call.
        /// </summary>
        public DtmfSignalingMode DtmfSignalingMode { set; get; }

        /// <summary>
        /// Stored under the key "DtmfSignalingMode", which is the name registered with AddProperty
        /// and routed by TriggerValue. The setter writes the stored value, then reads it back and
        /// casts it to the library enum, so both views stay in step. The cast relies on the two
        /// enums having matching numeric values.
        /// </summary>
        public EibDtmfSignalingMode EibDtmfSignalingMode
        {
            get => (EibDtmfSignalingMode)GetValue(nameof(DtmfSignalingMode));
            set
            {
                SetValue(nameof(DtmfSignalingMode), value);
                DtmfSignalingMode = (DtmfSignalingMode)EibDtmfSignalingMode;
            }
        }

        /// <summary>
        /// When true and signaling is Outband, StartDtmfSignal also plays the tone locally through
        /// the media handler.
        /// </summary>
        public bool DtmfPlaySound
        {
            get => (bool)GetValue(nameof(DtmfPlaySound));
            set
            {
                SetValue(nameof(DtmfPlaySound), value);
            }
        }

        public string StatusText
        {
            get => _StatusText;
            private set
            {
                _StatusText = value;
                OnPropertyChanged(nameof(StatusText));
            }
        }

        public string Proxy
        {
            get => _Proxy;
            set => _Proxy = value;
        }

        public string DoorPhoneNumber
        {
            get => _DoorPhoneNumber;
            set => _DoorPhoneNumber = value;
        }

        private Guid DoorPhoneId
        {
            get => (Guid)GetValue(nameof(DoorPhoneId));
            set => SetValue(nameof(DoorPhoneId), value);
        }

        public bool RegistrationRequired { set; get; }
        public string DisplayName { set; get; }
        public string UserName { set; get; }
        public string RegisterName { set; get; }
        public string RegisterPassword { set; get; }
        public string DomainServerHost { set; get; }
        public int Port { set; get; }

        public DoorPhonePropertiesList DpPropertiesList
        {
            get => _DpPropertiesList;
            set => _DpPropertiesList = value;
        }

        public string DTMFKeyOpen { set; get; }

        public string DTMFKeyLight { set; get; }

        public EiBNoiseReductionLevel NoiseRedLevel { set; get; }

        public bool EchoCancellation { set; get; }

        public bool AutoGainCtrl { set; get; }

        public int EchoDelay { set; get; }

        public int MaxGain { set; get; }

        public VideoCodecInfoList VideoCodecs { set; get; }

        public AudioCodecInfoList AudioCodecs { set; get; }

        public Ozeki.VoIP.KeepAliveMode AliveMode
        {
            get => _AliveMode;
            set => _AliveMode = value;
        }

        public bool AutoAnswer
        {
            get => _AutoAnswer;
            set => _AutoAnswer = value;
        }

        /// <summary>
        /// Values below 5 are raised to 5; for example 2 becomes 5, while 60 stays 60.
        /// </summary>
        public int KeepAliveInterval
        {
            get => _KeepAliveInterval;
            set
            {
                if (value < 5)
                    value = 5;
                _KeepAliveInterval = value;
            }
        }

        /// <summary>
        /// Holds an empty string rather than "Default" or "None" once HandleApplySettingsCommand
        /// has normalised it.
        /// </summary>
        private string RingToneFilePath
        {
            get => _RingToneFilePath;
            set => _RingToneFilePath = value;
        }

        private string RingToneBackFilePath
        {
            get => _RingToneBackFilePath;
            set => _RingToneBackFilePath = value;
        }

        public bool RingToneOn
        {
            get => _RingToneOn;
            set => _RingToneOn = value;
        }

        public bool AudioCallOnly
        {
            get => _AudioCallOnly;
            set => _AudioCallOnly = value;
        }

        public string DpIpCamUrl
        {
            get => _DpIpCamUrl;
            set
            {
                _DpIpCamUrl = value;
                OnPropertyChanged(nameof(DpIpCamUrl));
            }
        }

        public string DpIpCamUsername
        {
            get => _DpIpCamUsername;
            set
            {
                _DpIpCamUsername = value;
                OnPropertyChanged(nameof(DpIpCamUsername));
            }
        }

        public string DpIpCamPassword
        {
            get => _DpIpCamPassword;
            set
            {
                _DpIpCamPassword = value;
                OnPropertyChanged(nameof(DpIpCamPassword));
            }
        }

        public bool Pause
        {
            get => _Pause;
            set
            {
                _Pause = value;
                OnPropertyChanged(nameof(Pause));
            }
        }

        public int DpIpCamFramesPerSecond
        {
            get => _DpIpCamFramesPerSecond;
            set
            {
                _DpIpCamFramesPerSecond = value;
                OnPropertyChanged(nameof(DpIpCamFramesPerSecond));
            }
        }

        public System.Net.IPAddress LocalIP
        {
            get => _LocalIP;
            set => _LocalIP = value;
        }

        public bool AutoDetectNat
        {
            get => _AutoDetectNat;
            set => _AutoDetectNat = value;
        }

        public EibSRTPMode SrtpMode
        {
            get => _SrtpMode;
            set => _SrtpMode = value;
        }

        public EibTransportType TransportType
        {
            get => _TransportType;
            set => _TransportType = value;
        }

        /// <summary>
        /// Seconds that a ringing call may last before auto hang-up, 120 by default. The timer
        /// needs milliseconds, so it is multiplied by 1000: 120 becomes 120000.
        /// </summary>
        public int AutoHangUpTime
        {
            get => (int)GetValue(nameof(AutoHangUpTime));
            set
            {
                SetValue(nameof(AutoHangUpTime), value);
            }
        }

        /// <summary>
        /// Read when a call starts ringing; if it is false the timer is never started for that
        /// call.
        /// </summary>
        public bool AutoHangUp
        {
            get => (bool)GetValue(nameof(AutoHangUp));
            set
            {
                SetValue(nameof(AutoHangUp), value);
            }
        }

        /// <summary>
        /// Passed to CreatePhoneLine, 30 by default. Changing it affects only lines created
        /// afterwards, for example by ChangeRegistration.
        /// </summary>
        public int ExpirationTime
        {
            get => (int)GetValue(nameof(ExpirationTime));
            set
            {
                SetValue(nameof(ExpirationTime), value);
            }
        }

        /// <summary>
        /// The stored configuration container. Setting it through TriggerValue applies its contents
        /// at once; AfterLoad applies the loaded value.
        /// </summary>
        public VoipConfigurationContainer DpDefaultSettingsContainer
        {
            get => (VoipConfigurationContainer)GetValue(nameof(DpDefaultSettingsContainer));
            set
            {
                SetValue(nameof(DpDefaultSettingsContainer), value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers the stored properties and their defaults. The registrations must come before
        /// SetCameraSettings, which reads DpDefaultSettingsContainer through GetValue.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            NoiseRedLevel = EiBNoiseReductionLevel.None;

            // Bound from the view to apply an edited configuration through the same path as a
            // stored-property change.
            ApplySettingsCommand = new DelegateCommand<VoipConfigurationContainer>(HandleApplySettingsCommand);

            AddProperty(nameof(DoorPhoneId), typeof(Guid), 0x81, Guid.NewGuid());
            AddProperty(nameof(DpDefaultSettingsContainer), typeof(VoipConfigurationContainer), 0x0, new VoipConfigurationContainer());
            AddProperty(nameof(DtmfSignalingMode), typeof(EibDtmfSignalingMode), 0x0, EibDtmfSignalingMode.Outband);
            AddProperty(nameof(DtmfPlaySound), typeof(bool), 0x0, false);

            AddProperty(nameof(AutoHangUpTime), typeof(int), 0x0, 120);
            AddProperty(nameof(AutoHangUp), typeof(bool), 0x0, true);
            AddProperty(nameof(ExpirationTime), typeof(int), 0x0, 30);

            // Seeds the camera settings from the default container so a camera view has connection
            // data before any config file is read.
            SetCameraSettings(new CameraSetting
            {
                changedProperty = ChangedPropertyEnum.Connection,
                Url = DpDefaultSettingsContainer.IPCamSettings.DpIPCameraUrl,
                Username = DpDefaultSettingsContainer.IPCamSettings.DpIPCameraUsername,
                FramesPerSecond = DpDefaultSettingsContainer.IPCamSettings.DpIPCameraFramesPerSecond,
                Password = DpDefaultSettingsContainer.IPCamSettings.DpIPCameraPassword,
            });
        }

        /// <summary>
        /// Applies the stored container without rebuilding the registration. The flag is set around
        /// the call so HandleApplySettingsCommand skips ChangeRegistration.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            bAfterLoad = true;
            HandleApplySettingsCommand(DpDefaultSettingsContainer);
            bAfterLoad = false;

            // Re-syncs the library-typed mirror from the stored value. Here the setter is not run,
            // because the stored value was loaded rather than assigned.
            DtmfSignalingMode = (DtmfSignalingMode)EibDtmfSignalingMode;
        }

        /// <summary>
        /// The order matters: the settings manager must exist before the config file is read, the
        /// file values must be in the fields before the softphone and line are built, and the timer
        /// is configured last. An exception in any step skips the remaining steps and is only
        /// logged.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            try
            {
                // Needed before GetDoorPhoneSettingsFromConfig, which reads the manager's
                // ConfigFile.
                InitDoorPhoneSettingsManager();

                GetDoorPhoneSettingsFromConfig();

                // Builds the softphone from the SIP account, LocalIP and codec lists now in the
                // fields, so values read from the file win over those from AfterLoad.
                InitDoorPhone();

                ShowIpVideo();

                InitAutoHangupTimer();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Makes the timer one-shot and sets its interval from AutoHangUpTime; for example 30
        /// seconds gives 30000 ms.
        /// </summary>
        private void InitAutoHangupTimer()
        {
            AutoHangUpTimer.AutoReset = false;
            AutoHangUpTimer.Interval = AutoHangUpTime * 1000;
            AutoHangUpTimer.Elapsed += AutoHangUpTimer_Elapsed;
        }

        /// <summary>
        /// Runs on a thread-pool thread because the timer has no synchronizing object. It hangs up
        /// only if the call is still ringing or in progress; an answered or ended call is left
        /// alone.
        /// </summary>
        private void AutoHangUpTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (call != null)
                {
                    // If still calling or ringing then hang up or reject
                    if (call.CallState == CallState.Ringing || call.CallState == CallState.InProgress)
                    {
                        HangUpOrReject();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                // Stopped in finally so a throwing hang-up does not leave the timer marked as
                // running.
                AutoHangUpTimer.Stop();
            }
        }

        /// <summary>
        /// The base result is replaced by the specific handler's result for the names listed in the
        /// switch; any other name returns the base result unchanged.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bRetVal = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            switch (sInternalPropertyName)
            {
                case nameof(DpDefaultSettingsContainer):
                    {
                        bRetVal = TriggerDpDefaultSettingsContainer(Value, ref ErrorMessage);
                    }
                    break;
                case nameof(DtmfPlaySound):
                    {
                        bRetVal = TriggerDtmfPlaySound(Value, ref ErrorMessage);
                    }
                    break;
                case nameof(DtmfSignalingMode):
                    {
                        bRetVal = TriggerDtmfSignalingMode(Value, ref ErrorMessage);
                    }
                    break;
                case nameof(AutoHangUpTime):
                    {
                        bRetVal = TriggerAutoHangUpTime(Value, ref ErrorMessage);
                    }
                    break;
                case nameof(AutoHangUp):
                    {
                        bRetVal = TriggerAutoHangUp(Value, ref ErrorMessage);
                    }
                    break;
                case nameof(ExpirationTime):
                    {
                        bRetVal = TriggerExpirationTime(Value, ref ErrorMessage);
                    }
                    break;
            }

            return bRetVal;
        }

        /// <summary>
        /// Like the other Trigger handlers, a value of the wrong type throws InvalidCastException
        /// from the cast, which is turned into false plus the exception message. Only the stored
        /// value changes; an existing phone line keeps its expiration.
        /// </summary>
        private bool TriggerExpirationTime(object value, ref string ErrorMessage)
        {
            bool bRetVal = true;

            try
            {
                int newValue = (int)value;
                ExpirationTime = newValue;
            }
            catch (Exception ex)
            {
                bRetVal = false;
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }

        /// <summary>
        /// A non-bool value fails the cast and returns false. The new value is read the next time a
        /// call starts ringing.
        /// </summary>
        private bool TriggerAutoHangUp(object value, ref string ErrorMessage)
        {
            bool bRetVal = true;

            try
            {
                bool newValue = (bool)value;
                AutoHangUp = newValue;
            }
            catch (Exception ex)
            {
                bRetVal = false;
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }

        /// <summary>
        /// Values below 1 become 1, so 0 gives a 1000 ms interval and 45 gives 45000 ms. The timer
        /// interval is updated here because InitAutoHangupTimer runs only once in TurnOn.
        /// </summary>
        private bool TriggerAutoHangUpTime(object value, ref string ErrorMessage)
        {
            bool bRetVal = true;

            try
            {
                int newValue = (int)value;

                if (newValue < 1)
                    newValue = 1;

                AutoHangUpTime = newValue;
                AutoHangUpTimer.Interval = AutoHangUpTime * 1000;
            }
            catch (Exception ex)
            {
                bRetVal = false;
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }

        /// <summary>
        /// Goes through the EibDtmfSignalingMode setter, which also updates the library-typed
        /// mirror used when sending tones.
        /// </summary>
        private bool TriggerDtmfSignalingMode(object value, ref string ErrorMessage)
        {
            bool bRetVal = true;

            try
            {
                EibDtmfSignalingMode newValue = (EibDtmfSignalingMode)value;
                EibDtmfSignalingMode = newValue;
            }
            catch (Exception ex)
            {
                bRetVal = false;
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }

        private bool TriggerDtmfPlaySound(object value, ref string ErrorMessage)
        {
            bool bRetVal = true;

            try
            {
                bool newValue = (bool)value;
                DtmfPlaySound = newValue;
            }
            catch (Exception ex)
            {
                bRetVal = false;
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }

        /// <summary>
        /// Returns true even when the value is null, in which case nothing is applied. On failure
        /// ErrorMessage gets the full exception text rather than only the message. Applying the
        /// container ends in ChangeRegistration, which blocks the calling thread for several
        /// seconds.
        /// </summary>
        private bool TriggerDpDefaultSettingsContainer(object value, ref string ErrorMessage)
        {
            bool bRetVal = false;

            try
            {
                VoipConfigurationContainer newValue = value as VoipConfigurationContainer;
                if (value != null)
                {
                    DpDefaultSettingsContainer = newValue;
                    HandleApplySettingsCommand(newValue);
                }

                bRetVal = true;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.ToString();
                SimpleTrace.Error(ex.ToString());
            }

            return bRetVal;
        }

        /// <summary>
        /// The softphone and line come before the media handler, and DTMF mode is reset to Outband
        /// afterwards. This overrides whatever AfterLoad set until the stored mode is assigned
        /// again.
        /// </summary>
        private void InitDoorPhone()
        {
            InitializeSoftPhone();

            InitDoorPhoneMediaHandler();

            InitLogger();

            DtmfSignalingMode = DtmfSignalingMode.Outband;
        }

        public string CurrentCallState
        {
            get => _CurrentCallState;
            set
            {
                _CurrentCallState = value;
                OnPropertyChanged(nameof(CurrentCallState));
            }
        }

        public string CurrentPhoneLineState
        {
            get => _CurrentPhoneLineState;
            set
            {
                _CurrentPhoneLineState = value;
                OnPropertyChanged(nameof(CurrentPhoneLineState));
            }
        }

        /// <summary>
        /// Blocks the calling thread for 5 seconds between unregistering and registering the same
        /// line. It is invoked from the line-state handler.
        /// </summary>
        private void ReRegister()
        {
            try
            {
                UnregisterPhoneLine();
                Thread.Sleep(5000);
                RegisterPhoneLine();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds everything so changed account, codec or network settings take effect:
        /// unregister, wait 5 seconds, tear down, then create a new softphone, line and media
        /// handler. Blocks about 10 seconds in total, counting the sleep in DeInitDoorphone.
        /// </summary>
        private void ChangeRegistration()
        {
            try
            {
                UnregisterPhoneLine();
                Thread.Sleep(5000);
                DeInitDoorphone();
                InitDoorPhone();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The softphone is created only when none exists; later calls reuse it and only build a
        /// new line. The handler is removed before it is added, so it is attached once.
        /// </summary>
        private void InitializeSoftPhone()
        {
            try
            {
                if (softPhone == null)
                {
                    softPhone = SoftPhoneFactory.CreateSoftPhone(LocalIP, 5000, 10000, 5060);
                    softPhone.IncomingCall -= softphone_IncomingCall;
                    softPhone.IncomingCall += softphone_IncomingCall;
                }

                // The line must exist before it is registered. Codecs are applied last and read
                // the AudioCodecs and VideoCodecs lists, which throw if either is null; the catch
                // below then logs it.
                CreatePhoneLine();
                RegisterPhoneLine();
                SetAudioCodecs();
                SetVideoCodecs();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Starts from the library's chosen local address and replaces it with the first entry of
        /// the address list whose text equals LocalIP. If none matches, or listing fails, the
        /// library's choice is returned.
        /// </summary>
        private System.Net.IPAddress GetIPAddress()
        {
            IPAddress localIp = SoftPhoneFactory.GetLocalIP();

            try
            {
                List<IPAddress> addresslist = SoftPhoneFactory.GetAddressList();
                foreach (IPAddress item in addresslist)
                {
                    if (item.ToString().Equals(LocalIP.ToString()))
                    {
                        localIp = item;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return localIp;
        }

        /// <summary>
        /// Builds the SIP account from the current fields. The line is created with no NAT
        /// traversal, UDP transport, SRTP off and ExpirationTime. Keep-alive settings are applied
        /// only when a line comes back.
        /// </summary>
        private void CreatePhoneLine()
        {
            try
            {
                SIPAccount account = new SIPAccount(RegistrationRequired, DisplayName, UserName, RegisterName,
                                                    RegisterPassword, DomainServerHost, Port, Proxy);

                Ozeki.Network.Nat.NatConfiguration natConfig = new Ozeki.Network.Nat.NatConfiguration(Ozeki.Network.Nat.NatTraversalMethod.None);

                Ozeki.Network.TransportType tt = Ozeki.Network.TransportType.Udp;
                Ozeki.VoIP.SRTPMode srtpMode = Ozeki.VoIP.SRTPMode.None;

                phoneLine = softPhone.CreatePhoneLine(account, natConfig, tt, srtpMode, ExpirationTime);
                if (phoneLine != null)
                {
                    // Removing before adding keeps a single subscription if the same line object
                    // is returned again.
                    phoneLine.PhoneLineStateChanged -= phoneLine_PhoneLineStateChanged;
                    phoneLine.PhoneLineStateChanged += phoneLine_PhoneLineStateChanged;

                    phoneLine.KeepAliveMode = AliveMode;
                    phoneLine.KeepAliveInterval = KeepAliveInterval;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Does nothing until both the softphone and the line exist; library errors are logged, not
        /// thrown.
        /// </summary>
        public void RegisterPhoneLine()
        {
            if (softPhone == null)
            {
                return;
            }

            if (phoneLine == null)
            {
                return;
            }

            try
            {
                softPhone.RegisterPhoneLine(phoneLine);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void UnregisterPhoneLine()
        {
            try
            {
                if (softPhone == null)
                {
                    return;
                }

                if (phoneLine == null)
                {
                    return;
                }

                softPhone.UnregisterPhoneLine(phoneLine);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Reuses an existing handler and re-initialises it with the current ring tone paths. An
        /// empty path is what HandleApplySettingsCommand stores for "Default" and "None".
        /// </summary>
        private void InitDoorPhoneMediaHandler()
        {
            if (doorPhoneMediaHandler == null)
            {
                doorPhoneMediaHandler = new DoorPhoneMediaHandler();
            }

            doorPhoneMediaHandler.Init(RingToneFilePath, RingToneBackFilePath);
        }

        /// <summary>
        /// NotRegistered triggers a full unregister, wait and register cycle. Unknown only
        /// registers again. Every state is shown as StatusText.
        /// </summary>
        private void phoneLine_PhoneLineStateChanged(object sender, VoIPEventArgs<PhoneLineState> e)
        {
            StatusText = e.Item.ToString();

            if (e.Item == PhoneLineState.NotRegistered)
            {
                ReRegister();
            }
            else if (e.Item == PhoneLineState.Unknown)
            {
                RegisterPhoneLine();
            }
        }

        /// <summary>
        /// Only one call is handled at a time. While call is non-null, any new incoming call is
        /// rejected immediately and never stored.
        /// </summary>
        private void softphone_IncomingCall(object sender, VoIPEventArgs<IPhoneCall> e)
        {
            try
            {
                IPhoneCall temp = e.Item;
                if (call != null)
                {
                    temp.Reject();
                    return;
                }

                //Init Webcam
                call = temp;
                // Switches the camera view to the calling station's camera before events are
                // subscribed, so the picture is ready when ringing starts.
                ChangeIpVideo(call);
                SubscribeToCallEvents(call);
                StatusText = string.Format("Incoming call from {0}", e.Item.DialInfo.UserName);
                callState = e.Item.CallState;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Both subscribe and unsubscribe ignore null. The handlers compare against the event
        /// sender, not the call field.
        /// </summary>
        private void SubscribeToCallEvents(IPhoneCall call)
        {
            if (call == null)
            {
                return;
            }

            call.CallStateChanged += call_CallStateChanged;
            call.DtmfReceived += call_DtmfReceived;
            call.CallErrorOccured += call_CallErrorOccured;
            call.DtmfStarted += call_DtmfStarted;
        }

        private void UnsubscribeFromCallEvents(IPhoneCall call)
        {
            if (call == null)
            {
                return;
            }

            call.CallStateChanged -= call_CallStateChanged;
            call.DtmfReceived -= call_DtmfReceived;
            call.DtmfStarted -= call_DtmfStarted;
        }

        /// <summary>
        /// A tone started by the far end plays locally until the matching DtmfReceived event stops
        /// it.
        /// </summary>
        private void call_DtmfStarted(object sender, VoIPEventArgs<DtmfInfo> e)
        {
            int signal = e.Item.Signal.Signal;

            doorPhoneMediaHandler.StartDtmf(signal);
        }

        /// <summary>
        /// Stops the local tone begun in call_DtmfStarted and shows the digit's numeric signal
        /// value in the status line.
        /// </summary>
        private void call_DtmfReceived(object sender, VoIPEventArgs<DtmfInfo> e)
        {
            DtmfSignal signal = e.Item.Signal;

            doorPhoneMediaHandler.StopDtmf(signal.Signal);

            StatusText = string.Format("DTMF signal received: {0} ", signal.Signal);
        }

        /// <summary>
        /// Detaches audio and video from the failed call and removes its subscriptions, then shows
        /// the error as status text.
        /// </summary>
        private void call_CallErrorOccured(object sender, VoIPEventArgs<CallError> e)
        {
            IPhoneCall callFrom = sender as IPhoneCall;

            if (sender == null)
            {
                return;
            }

            doorPhoneMediaHandler.DetachAudio();
            doorPhoneMediaHandler.DetachVideo();

            DisposeCall(callFrom);
            StatusText = e.Item.ToString();
        }

        /// <summary>
        /// Drives the call's UI and media. Ringing starts the auto-hang-up timer and either the
        /// ringtone with a ringing report (incoming) or the ringback (outgoing). Answered stops the
        /// timer, attaches media and switches to SIP video. LocalHeld hangs up. An ended call
        /// detaches media, restores the camera and clears the call.
        /// </summary>
        private void call_CallStateChanged(object sender, VoIPEventArgs<CallState> e)
        {
            IPhoneCall callFrom = sender as IPhoneCall;
            if (callFrom == null)
            {
                return;
            }

            callState = e.Item;

            StatusText = e.Item.ToString();

            // Both tones are stopped on every state change, so each ringing state starts from
            // silence and any other state leaves the tones off.
            CheckStopRingback();
            CheckStopRingtone();

            if (CallStateHelper.IsRinging(callState))
            {
                if (AutoHangUp)
                {
                    AutoHangUpTimer.Start();
                }

                if (callFrom.IsIncoming)
                {
                    if (RingToneOn)
                        doorPhoneMediaHandler.StartRingtone();

                    SendRingingState(true);
                }
                else
                {
                    if (RingToneOn)
                        doorPhoneMediaHandler.StartRingback();
                }
            }
            else if (callState == CallState.Answered)
            {
                AutoHangUpTimer.Stop();

                SendRingingState(false);

                doorPhoneMediaHandler.AttachAudio(callFrom);
                doorPhoneMediaHandler.AttachVideo(callFrom);
                doorPhoneMediaHandler.StartVideo();
                HideIpVideo();
                // Shown even when AudioCallOnly makes HideIpVideo return early, so SIP video is
                // visible on every answered call.
                SipVideoVisibility = Visibility.Visible;
            }
            else if (callState == CallState.LocalHeld)
            {
                HangUpOrReject();
            }
            else if (CallStateHelper.IsCallEnded(callState))
            {
                SendRingingState(false);
                doorPhoneMediaHandler.DetachAudio();
                doorPhoneMediaHandler.DetachVideo();
                ShowIpVideo();
                SipVideoVisibility = Visibility.Hidden;

                // HangUpOrReject clears the call field, which lets the next incoming call be
                // accepted. DisposeCall then unsubscribes the event sender.
                HangUpOrReject();
                DisposeCall(callFrom);
            }
        }

        private void DisposeCall(IPhoneCall call)
        {
            UnsubscribeFromCallEvents(call);
        }

        /// <summary>
        /// For each configured audio codec, every supported codec with the same name is enabled
        /// when it is checked and disabled when it is not. Configured names that the softphone
        /// lacks are skipped, and supported codecs absent from the list keep their current state.
        /// </summary>
        private void SetAudioCodecs()
        {
            if (softPhone == null)
            {
                return;
            }

            IEnumerable<CodecInfo> supportedCodecs = GetAllAvailableAudioCodecs();

            foreach (VoipAudioCodecInfo arl in AudioCodecs)
            {
                if (arl.IsChecked)
                {
                    foreach (CodecInfo codec in supportedCodecs)
                    {
                        if (codec.CodecName == arl.Name)
                        {
                            softPhone.EnableCodec(codec.PayloadType);
                        }
                    }
                }
                else
                {
                    foreach (CodecInfo codec in supportedCodecs)
                    {
                        if (codec.CodecName == arl.Name)
                        {
                            softPhone.DisableCodec(codec.PayloadType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same matching as SetAudioCodecs, but it reads IsSelected instead of IsChecked.
        /// </summary>
        private void SetVideoCodecs()
        {
            if (softPhone == null)
            {
                return;
            }

            IEnumerable<CodecInfo> supportedCodecs = GetAllAvailableVideoCodecs();

            foreach (VoipVideoCodecInfo arl in VideoCodecs)
            {
                if (arl.IsSelected)
                {
                    foreach (CodecInfo codec in supportedCodecs)
                    {
                        if (codec.CodecName == arl.Name)
                        {
                            softPhone.EnableCodec(codec.PayloadType);
                        }
                    }
                }
                else
                {
                    foreach (CodecInfo codec in supportedCodecs)
                    {
                        if (codec.CodecName == arl.Name)
                        {
                            softPhone.DisableCodec(codec.PayloadType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The query is deferred, so softPhone.Codecs is read again each time the result is
        /// enumerated. In SetAudioCodecs that happens once per configured codec.
        /// </summary>
        private IEnumerable<CodecInfo> GetAllAvailableAudioCodecs()
        {
            IEnumerable<CodecInfo> supportedCodecs = from c in softPhone.Codecs
                                                     where c.MediaType == CodecMediaType.Audio
                                                     select c;
            return supportedCodecs;
        }

        private IEnumerable<CodecInfo> GetAllAvailableVideoCodecs()
        {
            IEnumerable<CodecInfo> supportedCodecs = from c in softPhone.Codecs
                                                     where c.MediaType == CodecMediaType.Video
                                                     select c;
            return supportedCodecs;
        }

        /// <summary>
        /// An explicit key wins. When it is empty, the configured DTMFKeyOpen is used, and when
        /// both are empty nothing is sent. Tone timing comes from the DTMFDuration and DTMFPause
        /// fields. The tones repeat on a new thread until StopOpenDoorDtmfSignalSequence clears the
        /// flag.
        /// </summary>
        private void StartOpenDoorDtmfSignalSequence(int Duration, int Pause, string KeyOpen = "")
        {
            string tmpKey = string.Empty;
            try
            {
                if (KeyOpen.Length == 0 && string.IsNullOrEmpty(DTMFKeyOpen))
                {
                    return;
                }

                if (KeyOpen.Length == 0)
                    tmpKey = DTMFKeyOpen;
                else
                {
                    tmpKey = KeyOpen;
                }

                // Set before the thread starts, so the loop's first check sees true and the
                // sequence runs at least once.
                bOpenDoorSignalSending = true;
                System.Threading.Thread td = new System.Threading.Thread(() =>
                {
                    SendOpenDoorThread(tmpKey);
                });
                td.Name = "Send Door Open Thread";
                td.Start();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Maps one key character to its DTMF event. Only digits, '*', '#' and uppercase A to D are
        /// recognised; any other character, including lowercase letters, falls back to Dtmf0.
        /// </summary>
        private DtmfNamedEvents GetDtmfNamedEvent(char Sequence)
        {
            DtmfNamedEvents currentDtmf = DtmfNamedEvents.Dtmf0;

            switch (Sequence)
            {
                case '0':
                    currentDtmf = DtmfNamedEvents.Dtmf0;
                    break;
                case '1':
                    currentDtmf = DtmfNamedEvents.Dtmf1;
                    break;
                case '2':
                    currentDtmf = DtmfNamedEvents.Dtmf2;
                    break;
                case '3':
                    currentDtmf = DtmfNamedEvents.Dtmf3;
                    break;
                case '4':
                    currentDtmf = DtmfNamedEvents.Dtmf4;
                    break;
                case '5':
                    currentDtmf = DtmfNamedEvents.Dtmf5;
                    break;
                case '6':
                    currentDtmf = DtmfNamedEvents.Dtmf6;
                    break;
                case '7':
                    currentDtmf = DtmfNamedEvents.Dtmf7;
                    break;
                case '8':
                    currentDtmf = DtmfNamedEvents.Dtmf8;
                    break;
                case '9':
                    currentDtmf = DtmfNamedEvents.Dtmf9;
                    break;
                case '*':
                    currentDtmf = DtmfNamedEvents.DtmfStar;
                    break;
                case '#':
                    currentDtmf = DtmfNamedEvents.DtmfPound;
                    break;
                case 'A':
                    currentDtmf = DtmfNamedEvents.DtmfA;
                    break;
                case 'B':
                    currentDtmf = DtmfNamedEvents.DtmfB;
                    break;
                case 'C':
                    currentDtmf = DtmfNamedEvents.DtmfC;
                    break;
                case 'D':
                    currentDtmf = DtmfNamedEvents.DtmfD;
                    break;
                default:
                    break;
            }

            return currentDtmf;
        }

        private void StopOpenDoorDtmfSignalSequence()
        {
            bOpenDoorSignalSending = false;
        }

        /// <summary>
        /// Repeats the whole key sequence while the flag is true. The inner check stops
        /// mid-sequence once the flag is cleared, so release ends sending after the current tone
        /// and gap, not after the full key.
        /// </summary>
        private void SendOpenDoorThread(string Signal)
        {
            char[] charSequence = Signal.ToCharArray();
            do
            {
                for (int i = 0; i < charSequence.Length; i++)
                {
                    StartDtmfSignal(GetDtmfNamedEvent(charSequence[i]));
                    Thread.Sleep(DTMFDuration);
                    StopDtmfSignal(GetDtmfNamedEvent(charSequence[i]));
                    Thread.Sleep(DTMFPause);

                    if (bOpenDoorSignalSending == false)
                        break;
                }
            } while (bOpenDoorSignalSending);
        }

        /// <summary>
        /// Unlike the door-open loop, it checks the flag only after a full pass. Releasing the
        /// light button therefore always finishes the current pass through all characters.
        /// </summary>
        private void SendLightKeyThread(string Signal)
        {
            char[] charSequence = Signal.ToCharArray();
            do
            {
                for (int i = 0; i < charSequence.Length; i++)
                {
                    StartDtmfSignal(GetDtmfNamedEvent(charSequence[i]));
                    Thread.Sleep(DTMFDuration);
                    StopDtmfSignal(GetDtmfNamedEvent(charSequence[i]));
                    Thread.Sleep(DTMFPause);
                }
            } while (bLightSignalSending);
        }

        /// <summary>
        /// Written by the UI event handlers and read by the sending threads; clearing one ends its
        /// loop at the thread's next check.
        /// </summary>
        private bool bOpenDoorSignalSending = false;
        private bool bLightSignalSending = false;

        /// <summary>
        /// Same key selection as the door-open sequence, using DTMFKeyLight when no explicit key is
        /// given.
        /// </summary>
        private void StartLightDtmfSignalSequence(int Duration, int Pause, string KeyLight = "")
        {
            string tmpKey = string.Empty;
            try
            {
                if (KeyLight.Length == 0 && string.IsNullOrEmpty(DTMFKeyLight))
                {
                    return;
                }

                if (KeyLight.Length == 0)
                    tmpKey = DTMFKeyLight;
                else
                {
                    tmpKey = KeyLight;
                }

                bLightSignalSending = true;
                System.Threading.Thread t_d = new System.Threading.Thread(() =>
                 {
                     SendLightKeyThread(tmpKey);
                 });
                t_d.Start();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void StopLightDtmfSignalSequence()
        {
            bLightSignalSending = false;
        }

        /// <summary>
        /// Treats the int as a numeric DTMF event value, for example 1 for the "1" key.
        /// </summary>
        public void StartDtmfSignal(int signal)
        {
            StartDtmfSignal((DtmfNamedEvents)signal);
        }

        /// <summary>
        /// The local tone is played only for Outband signaling with DtmfPlaySound on. It plays even
        /// without a call, but the signal is sent only when a call exists.
        /// </summary>
        public void StartDtmfSignal(DtmfNamedEvents signal)
        {
            try
            {
                if (DtmfSignalingMode == DtmfSignalingMode.Outband && DtmfPlaySound)
                    doorPhoneMediaHandler.StartDtmf(signal);

                if (call == null)
                {
                    return;
                }

                call.StartDTMFSignal(signal, DtmfSignalingMode);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Stops the tone through the event overload, then calls the media handler again with the
        /// int form of the signal.
        /// </summary>
        private void StopDtmfSignal(int signal)
        {
            StopDtmfSignal((DtmfNamedEvents)signal);
            doorPhoneMediaHandler.StopDtmf(signal);
        }

        /// <summary>
        /// The local tone is stopped first, so the sound ends even when no call exists to receive
        /// the stop.
        /// </summary>
        internal void StopDtmfSignal(DtmfNamedEvents signal)
        {
            doorPhoneMediaHandler.StopDtmf(signal);
            if (call == null)
            {
                return;
            }

            call.StopDTMFSignal(signal);
        }

        public void btnUnRegister_Click(object sender, RoutedEventArgs e)
        {
            UnregisterPhoneLine();
        }

        public void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            RegisterPhoneLine();
        }

        public void btnGreen_Click(object sender, RoutedEventArgs e)
        {
            CallOrAccept();
        }

        /// <summary>
        /// With an incoming call it accepts, first switching the call to audio-only if
        /// AudioCallOnly is set. With an outgoing call in place it does nothing. With no call it
        /// dials DoorPhoneNumber as audio or audio-video. The camera is hidden only when accepting;
        /// for outgoing calls the Answered state handles it.
        /// </summary>
        private void CallOrAccept()
        {
            try
            {
                if (call != null && call.IsIncoming)
                {
                    if (AudioCallOnly)
                    {
                        call.ModifyCallType(CallType.Audio);
                    }

                    call.Accept();
                    HideIpVideo();
                    return;
                }
                else if (call != null)
                {
                    return;
                }

                if (string.IsNullOrEmpty(DoorPhoneNumber))
                {
                    return;
                }

                CallType callType = AudioCallOnly ? CallType.Audio : CallType.AudioVideo;

                // Subscribing before Start lets the first state changes, such as ringing, reach
                // call_CallStateChanged.
                call = softPhone.CreateCallObject(phoneLine, DoorPhoneNumber, callType);
                SubscribeToCallEvents(call);
                call.Start();
            }
            catch (Exception ex)
            {
                StatusText = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Dials a number received as a model command. It uses the two-argument CreateCallObject,
        /// so AudioCallOnly is not applied here, and it replaces whatever call was stored.
        /// </summary>
        private void CallNumber(string Number)
        {
            if (string.IsNullOrEmpty(Number))
            {
                return;
            }

            call = softPhone.CreateCallObject(phoneLine, Number);
            SubscribeToCallEvents(call);
            call.Start();
        }

        public void btnRed_Click(object sender, RoutedEventArgs e)
        {
            HangUpOrReject();
        }

        /// <summary>
        /// A ringing incoming call is rejected. Any other call is hung up and the default camera
        /// view is restored. Either way the subscriptions are removed, the call field is cleared so
        /// new calls are accepted again, and ringing is reported as ended.
        /// </summary>
        private void HangUpOrReject()
        {
            try
            {
                AutoHangUpTimer.Stop();             // Stop the timer for the case of this function being invoked due to the auto hang up trigger by the timer.
                if (call != null)
                {
                    if (call.IsIncoming && CallStateHelper.IsRinging(call.CallState))
                    {
                        call.Reject();
                    }
                    else
                    {
                        call.HangUp();

                        ChangeIpVideo(null);
                        doorPhoneMediaHandler.StopVideo();
                        ShowIpVideo();
                    }

                    DisposeCall(call);
                    call = null;
                    SendRingingState(false);
                }
            }
            catch (Exception ex)
            {
                StatusText = ex.ToString();
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// During a call whose station is in the properties list, a station with a signal endpoint
        /// gets the door token once over TCP. Otherwise that station's token is sent as repeated
        /// DTMF. Without a matching station or call, the configured DTMFKeyOpen is used.
        /// </summary>
        public void btnKey_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (call != null)
            {
                // The door station is looked up by UserName, as in the light and camera lookups.
                DoorPhoneProperties dpp = DpPropertiesList.FirstOrDefault(x => x.Number == call.OtherParty.UserName);

                if (dpp != null)
                {
                    if (call != null)
                    {
                        if (!string.IsNullOrEmpty(dpp.SignalEndPointIP))
                        {
                            SendTokenViaTcp(dpp.SignalEndPointIP, dpp.SignalEndPointPort, dpp.DoorOpenToken);
                        }
                        else
                        {
                            StartOpenDoorDtmfSignalSequence(85, 35, dpp.DoorOpenToken);
                        }
                    }
                }
                else
                {
                    StartOpenDoorDtmfSignalSequence(85, 35, "");
                }
            }
            else
            {
                StartOpenDoorDtmfSignalSequence(85, 35, "");
            }
        }

        /// <summary>
        /// Only a literal IP address is accepted; a host name fails TryParse and nothing is sent.
        /// The socket is IPv4 TCP, and the token is ASCII-encoded, so non-ASCII characters go out
        /// as '?'. Connection failures are logged only.
        /// </summary>
        private void SendTokenViaTcp(string IpAddress, int Port, string Token)
        {
            System.Net.IPAddress ipAddr;
            bool isValidAddress = System.Net.IPAddress.TryParse(IpAddress, out ipAddr);

            if (!isValidAddress)
            {
                return;
            }

            try
            {
                System.Net.IPEndPoint tcpEndPoint = new System.Net.IPEndPoint(ipAddr, Port);


                Socket clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );

                clientSocket.Connect(tcpEndPoint);

                byte[] msg = Encoding.ASCII.GetBytes(Token);
                clientSocket.Send(msg);
                clientSocket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Clears the flag that the door-open thread checks between tones; it has no effect on a
        /// token already sent over TCP.
        /// </summary>
        public void btnKey_MouseUp(object sender, MouseButtonEventArgs e)
        {
            StopOpenDoorDtmfSignalSequence();
        }

        /// <summary>
        /// Same station lookup and choice between TCP and DTMF as the door-open button, using
        /// LightSwitchToken and DTMFKeyLight instead.
        /// </summary>
        public void btnLight_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (call != null)
            {
                DoorPhoneProperties dpp = DpPropertiesList.FirstOrDefault(x => x.Number == call.OtherParty.UserName);

                if (dpp != null)
                {
                    if (!string.IsNullOrEmpty(dpp.SignalEndPointIP))
                    {
                        SendTokenViaTcp(dpp.SignalEndPointIP, dpp.SignalEndPointPort, dpp.LightSwitchToken);
                    }
                    else
                    {
                        StartLightDtmfSignalSequence(85, 35, dpp.LightSwitchToken);
                    }
                }
                else
                {
                    StartLightDtmfSignalSequence(85, 35, "");
                }
            }
            else
            {
                StartLightDtmfSignalSequence(85, 35, "");
            }
        }

        public void btnLight_MouseUp(object sender, MouseButtonEventArgs e)
        {
            StopLightDtmfSignalSequence();
        }

        /// <summary>
        /// Only door-phone command packets are acted on; any other packet type is left to the base
        /// handler.
        /// </summary>
        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromComponentModel(value);

            try
            {
                DoorPhoneCommandPacket tcp = value as DoorPhoneCommandPacket;
                if (tcp == null)
                {
                    return;
                }

                DoCommand(tcp);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Reads the packet as door-phone data. Failures, including a packet of another type, are
        /// logged.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);

            try
            {
                DoorPhoneTCDP dpten = value as DoorPhoneTCDP;
                SetDoorPhoneState(dpten);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Makes sure each folder level under the user's ApplicationData exists, creating it when
        /// missing, then builds a debug-level log configuration with media logging turned off.
        /// </summary>
        private void InitLogger()
        {
            try
            {
                string dirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Ozeki");

                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }

                dirPath = Path.Combine(dirPath, "Ozeki Demo Softphone");
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }

                string logPath = Path.Combine(dirPath, "log.txt");

                LogConfig logConfig = new LogConfig(LogLevel.Debug);
                logConfig.MediaLogLevel = LogLevel.NoLogging;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SetDoorPhoneState(DoorPhoneTCDP tcdp)
        {
            _ = tcdp.StatePacket;
        }

        /// <summary>
        /// Command types without a case here are ignored. CallNumber expects the packet's Data to
        /// be a string; any other type throws out to the caller's catch.
        /// </summary>
        private void DoCommand(DoorPhoneCommandPacket cmd)
        {
            switch (cmd.DoorPhoneCommand)
            {
                case DoorPhoneCommandType.ShowConfiguration:
                    {
                        ShowSettings();
                    }
                    break;
                case DoorPhoneCommandType.ShowIpCamVideo:
                    {
                        ShowIpVideo();
                    }
                    break;
                case DoorPhoneCommandType.HideIpCamVideo:
                    {
                        HideIpVideo();
                    }
                    break;
                case DoorPhoneCommandType.StopLocalVideo:
                    {
                        StopLocalVideo();
                    }
                    break;
                case DoorPhoneCommandType.StartLocalVideo:
                    {
                        StartLocalVideo();
                    }
                    break;
                case DoorPhoneCommandType.CallNumber:
                    {
                        CallNumber((string)cmd.Data);
                    }
                    break;
                case DoorPhoneCommandType.UpdateRegistration:
                    {
                        ChangeRegistration();
                    }
                    break;
            }
        }

        /// <summary>
        /// Only in client mode; other modes return without raising the dialog event.
        /// </summary>
        private void ShowSettings()
        {
            if (!AppFunctions.IsClient())
            {
                return;
            }

            OnShowSettingsDialog?.Invoke();
            SendDoorPhoneStateToComponent();
        }

        /// <summary>
        /// A null value sends nothing. True or false is sent to the model as a SendRingingState
        /// command tagged with this component's ID.
        /// </summary>
        private void SendRingingState(bool? IsRinging)
        {
            if (!IsRinging.HasValue)
            {
                return;
            }

            try
            {
                DoorPhoneCommandPacket dnpCmd = new DoorPhoneCommandPacket(ID);
                dnpCmd.DoorPhoneCommand = DoorPhoneCommandType.SendRingingState;
                dnpCmd.Data = IsRinging;
                LayerCommunicationFacade.Singleton.SendCommandToModel(dnpCmd);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SendDoorPhoneStateToComponent()
        {
        }

        /// <summary>
        /// Copies a configuration container into the fields section by section, skipping null
        /// sections. It then persists the values in client mode and, unless called from AfterLoad,
        /// rebuilds the softphone so account and codec changes take effect. The ring tone paths in
        /// the passed container are normalised in place.
        /// </summary>
        private void HandleApplySettingsCommand(VoipConfigurationContainer data)
        {
            try
            {
                if (data == null)
                    return;

                data.RingToneFilePath = data.RingToneFilePath == null ? string.Empty : data.RingToneFilePath;
                // "Default" and "None" both become empty, as does null in the line above; for
                // example "None" is stored as "", while a real file path is kept.
                data.RingToneFilePath = data.RingToneFilePath.Equals("Default") || data.RingToneFilePath.Equals("None") ? string.Empty : data.RingToneFilePath;

                data.RingToneBackFilePath = data.RingToneBackFilePath == null ? string.Empty : data.RingToneBackFilePath;
                data.RingToneBackFilePath = data.RingToneBackFilePath.Equals("Default") || data.RingToneBackFilePath.Equals("None") ? string.Empty : data.RingToneBackFilePath;

                RingToneFilePath = data.RingToneFilePath;
                RingToneBackFilePath = data.RingToneBackFilePath;

                RingToneOn = data.RingToneOn;

                AudioCallOnly = data.AudioCallOnly;

                // Tones are swapped on a live handler only after it has been initialised;
                // otherwise InitDoorPhoneMediaHandler picks up the paths later.
                if (doorPhoneMediaHandler != null && doorPhoneMediaHandler.Initialized)
                {
                    doorPhoneMediaHandler.SetRingTone(RingToneFilePath);
                    doorPhoneMediaHandler.SetRingBackTone(RingToneBackFilePath);
                }

                if (data.SIPAccount != null)
                {
                    DisplayName = data.SIPAccount.DisplayName;
                    UserName = data.SIPAccount.UserName;
                    DomainServerHost = data.SIPAccount.DomainHost;
                    RegisterName = data.SIPAccount.RegisterName;
                    RegistrationRequired = data.SIPAccount.RegistrationRequired;
                    RegisterPassword = data.SIPAccount.RegisterPassword;
                    Port = data.SIPAccount.DomainPort;
                    Proxy = data.SIPAccount.Proxy;
                }

                if (data.DPSettings != null)
                {
                    DoorPhoneNumber = data.DPSettings.DoorPhoneNumber;
                    DTMFKeyLight = data.DPSettings.LightDtmfSignal;
                    DTMFKeyOpen = data.DPSettings.KeyDtmfSignal;
                }

                if (data.VoiceQualitySettings != null)
                {
                    AutoGainCtrl = data.VoiceQualitySettings.AutoGainControl;
                    NoiseRedLevel = data.VoiceQualitySettings.NoiseReductionLevel;
                    EchoCancellation = data.VoiceQualitySettings.EchoCancellation;
                    EchoDelay = data.VoiceQualitySettings.EchoDelay;
                    MaxGain = data.VoiceQualitySettings.MaxGain;
                }

                if (data.VideoCodecSettings != null)
                {
                    VideoCodecs = data.VideoCodecSettings;
                    VideoCodecs.VideoQuality = data.VideoCodecSettings.VideoQuality;
                }

                if (data.AudioCodecSettings != null)
                {
                    AudioCodecs = data.AudioCodecSettings;
                }

                if (data.PhoneLineSetting != null)
                {
                    KeepAliveInterval = data.PhoneLineSetting.KeepAliveInterval;
                    AutoAnswer = data.PhoneLineSetting.AutoAnswer;
                    // Numeric cast between the settings enum and the library enum; it relies on
                    // matching values.
                    AliveMode = (Ozeki.VoIP.KeepAliveMode)data.PhoneLineSetting.KeepAliveMode;
                }

                if (data.NetworkSetting != null)
                {
                    LocalIP = data.NetworkSetting.LocalIP;
                    TransportType = data.NetworkSetting.TransportType;
                    SrtpMode = data.NetworkSetting.SRTPMode;
                    AutoDetectNat = data.NetworkSetting.AutoDetectNat;
                }

                if (data.IPCamSettings != null)
                {
                    // An empty URL, or one Uri.TryCreate rejects, pauses the camera before the new
                    // connection data is pushed.
                    if (string.IsNullOrEmpty(data.IPCamSettings.DpIPCameraUrl) ||
                        Uri.TryCreate(data.IPCamSettings.DpIPCameraUrl, UriKind.RelativeOrAbsolute, out _) == false)
                        Pause = true;

                    DpIpCamUrl = data.IPCamSettings.DpIPCameraUrl;
                    DpIpCamUsername = data.IPCamSettings.DpIPCameraUsername;
                    DpIpCamPassword = data.IPCamSettings.DpIPCameraPassword;
                    DpIpCamFramesPerSecond = data.IPCamSettings.DpIPCameraFramesPerSecond;
                    SetCameraSettings(new CameraSetting
                    {
                        changedProperty = ChangedPropertyEnum.Connection,
                        Url = DpIpCamUrl,
                        Username = DpIpCamUsername,
                        Password = DpIpCamPassword,
                        FramesPerSecond = DpIpCamFramesPerSecond,
                    });
                }

                if (data.DpPropertiesList != null)
                {
                    DpPropertiesList = data.DpPropertiesList;
                }

                // Persists before re-registering, so the stored settings match what the new line
                // is built from.
                StoreCurrentVoipConfig();

                if (!bAfterLoad)
                    ChangeRegistration();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Builds a container from the current field values, the inverse of
        /// HandleApplySettingsCommand. It throws if VideoCodecs is null.
        /// </summary>
        public VoipConfigurationContainer GetCurrentVoipSettings()
        {
            VoipConfigurationContainer retContainer = new VoipConfigurationContainer();

            retContainer.SIPAccount = new SydefenSIPAccount()
            {
                DisplayName = DisplayName,
                DomainHost = DomainServerHost,
                DomainPort = Port,
                Proxy = Proxy,
                RegisterName = RegisterName,
                RegisterPassword = RegisterPassword,
                RegistrationRequired = RegistrationRequired,
                UserName = UserName
            };

            retContainer.DPSettings = new DoorPhoneSettings()
            {
                DoorPhoneNumber = DoorPhoneNumber,
                KeyDtmfSignal = DTMFKeyOpen,
                LightDtmfSignal = DTMFKeyLight
            };

            retContainer.VoiceQualitySettings = new VoiceQuality()
            {
                NoiseReductionLevel = NoiseRedLevel,
                AutoGainControl = AutoGainCtrl,
                MaxGain = MaxGain,
                EchoCancellation = EchoCancellation,
                EchoDelay = EchoDelay
            };

            retContainer.VideoCodecSettings = VideoCodecs;
            retContainer.VideoCodecSettings.VideoQuality = VideoCodecs.VideoQuality;
            retContainer.AudioCodecSettings = AudioCodecs;

            retContainer.PhoneLineSetting = new PhoneLineSettings()
            {
                AutoAnswer = AutoAnswer,
                KeepAliveMode = (EibKeepAliveMode)AliveMode,
                KeepAliveInterval = KeepAliveInterval
            };

            retContainer.IPCamSettings = new DpIPCameraSettings()
            {
                DpIPCameraUrl = DpIpCamUrl,
                DpIPCameraFramesPerSecond = DpIpCamFramesPerSecond,
                DpIPCameraUsername = DpIpCamUsername,
                DpIPCameraPassword = DpIpCamPassword,
            };

            retContainer.NetworkSetting = new NetworkSettings()
            {
                AutoDetectNat = AutoDetectNat,
                LocalIP = LocalIP,
                SRTPMode = SrtpMode,
                TransportType = TransportType
            };

            retContainer.DpPropertiesList = DpPropertiesList;

            retContainer.RingToneFilePath = RingToneFilePath;
            retContainer.RingToneBackFilePath = RingToneBackFilePath;
            retContainer.RingToneOn = RingToneOn;

            retContainer.AudioCallOnly = AudioCallOnly;

            return retContainer;
        }

        /// <summary>
        /// Writes every current setting to the settings manager in client mode only. Nothing
        /// reaches the file here; Dispose calls SaveConfigValuesToFile.
        /// </summary>
        private void StoreCurrentVoipConfig()
        {
            if (!AppFunctions.IsClient())
            {
                return;
            }

            if (DpSettingsManager == null)
            {
                return;
            }

            DpSettingsManager.SetDisplayName(DisplayName);
            DpSettingsManager.SetDomain(DomainServerHost);
            DpSettingsManager.SetDomainPort(Port);
            DpSettingsManager.SetPassword(RegisterPassword);
            DpSettingsManager.SetRegisterName(RegisterName);
            DpSettingsManager.SetUserName(UserName);
            DpSettingsManager.SetProxy(Proxy);
            DpSettingsManager.SetRegisterRequired(RegistrationRequired);

            DpSettingsManager.SetDoorPhoneNumber(DoorPhoneNumber);
            DpSettingsManager.SetDtmfKey(DTMFKeyOpen);
            DpSettingsManager.SetDtmfLight(DTMFKeyLight);

            DpSettingsManager.SetNoiseRedLevel(NoiseRedLevel);
            DpSettingsManager.SetAutoGainCtrl(AutoGainCtrl);
            DpSettingsManager.SetEchoCancellation(EchoCancellation);
            DpSettingsManager.SetEchoDelay(EchoDelay);
            DpSettingsManager.SetMaxGain(MaxGain);

            DpSettingsManager.SetVideoCodecs(VideoCodecs);
            DpSettingsManager.SetAudioCodecs(AudioCodecs);
            DpSettingsManager.SetVideoQuality(VideoCodecs.VideoQuality);

            DpSettingsManager.SetKeepAliveMode(ConvertFromOzeki(AliveMode));
            DpSettingsManager.SetKeepAliveInterval(KeepAliveInterval);
            DpSettingsManager.SetAutoAnswerSetting(AutoAnswer);

            DpSettingsManager.SetRingToneFile(RingToneFilePath);
            DpSettingsManager.SetRingToneBackFile(RingToneBackFilePath);
            DpSettingsManager.SetRingToneOn(RingToneOn);

            DpSettingsManager.SetAudioCallOnly(AudioCallOnly);

            DpSettingsManager.SetIpCamUrl(DpIpCamUrl);
            DpSettingsManager.SetIpCamFps(DpIpCamFramesPerSecond);
            DpSettingsManager.SetIpCamUsername(DpIpCamUsername);
            DpSettingsManager.SetIpCamPassword(DpIpCamPassword);

            DpSettingsManager.SetLocalIP(LocalIP);
            DpSettingsManager.SetAutoDetectNat(AutoDetectNat);
            DpSettingsManager.SetSrtpMode(SrtpMode);
            DpSettingsManager.SetTransportType(TransportType);

            DpSettingsManager.SetDoorPhonePropertiesList(DpPropertiesList);
        }

        /// <summary>
        /// Applies only a boxed float. Any other type, such as a boxed double 0.5, gives null from
        /// the as-cast and is ignored, while 0.5f sets the microphone volume to 0.5.
        /// </summary>
        public void SetMicroPhoneVolume(object Volume)
        {
            float? vol = Volume as float?;

            if (vol != null)
            {
                _doorPhoneMediaHandler.Microphone.Volume = vol.Value;
            }
        }

        public void SetSpeakerVolume(object Volume)
        {
            float? vol = Volume as float?;

            if (vol != null)
            {
                _doorPhoneMediaHandler.Speaker.Volume = vol.Value;
            }
        }

        /// <summary>
        /// Both conversions are plain numeric casts between the two enums and rely on their values
        /// matching.
        /// </summary>
        public Ozeki.VoIP.KeepAliveMode ConvertToOzeki(Sydefen.Utils.Settings.KeepAliveMode SydefenKeepAliveMode)
        {
            return (Ozeki.VoIP.KeepAliveMode)SydefenKeepAliveMode;
        }

        public Sydefen.Utils.Settings.KeepAliveMode ConvertFromOzeki(Ozeki.VoIP.KeepAliveMode OzekiKeepAliveMode)
        {
            return (Sydefen.Utils.Settings.KeepAliveMode)OzekiKeepAliveMode;
        }

        /// <summary>
        /// The line-state handler is removed first, so the NotRegistered state caused by
        /// unregistering below does not reach phoneLine_PhoneLineStateChanged and start ReRegister.
        /// Teardown of the softphone is serialised on the lock, and it waits 5 seconds after
        /// unregistering before closing the softphone.
        /// </summary>
        private void DeInitDoorphone()
        {
            if (phoneLine != null)
            {
                phoneLine.PhoneLineStateChanged -= phoneLine_PhoneLineStateChanged;
            }

            if (doorPhoneMediaHandler != null)
            {
                doorPhoneMediaHandler.Dispose();
                doorPhoneMediaHandler = null;
            }

            if (softPhone != null)
            {
                lock (_lock)
                {
                    if (phoneLine != null)
                    {
                        softPhone.UnregisterPhoneLine(phoneLine);
                    }

                    Thread.Sleep(5000);
                    softPhone.Close();
                    softPhone.IncomingCall -= softphone_IncomingCall;
                    softPhone = null;
                    phoneLine?.Dispose();
                    phoneLine = null;
                }
            }
        }

        /// <summary>
        /// The settings are saved in finally, so the client's configuration file is written even if
        /// teardown throws.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                DeInitDoorphone();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                if (AppFunctions.IsClient())
                    DpSettingsManager?.SaveConfigValuesToFile();
            }
        }

        private int counter = 0;
        private object _lock = new object();

        /// <summary>
        /// Drops library events with codes strictly between 30000 and 40000, except 30008 and
        /// 30010. For example, 30005 is dropped, while 30008 and 40000 are kept.
        /// </summary>
        public void Append(LogEvent logEvent)
        {
            if ((logEvent.EventCode > 30000 && logEvent.EventCode < 40000 && logEvent.EventCode != 30008 && logEvent.EventCode != 30010))
            {
                return;
            }

            this.LogEntries.Add(new LogEntry() { DateTime = DateTime.Now, Index = ++counter, Message = logEvent.Message, LogLevel = logEvent.Level });
        }

        private Visibility _ShowIpCamVideo = Visibility.Visible;
        public Visibility ShowIpCamVideo
        {
            get => _ShowIpCamVideo;
            private set
            {
                _ShowIpCamVideo = value;
                OnPropertyChanged(nameof(ShowIpCamVideo));
            }
        }

        private Visibility _SipVideoVisibility = Visibility.Hidden;
        public Visibility SipVideoVisibility
        {
            get => _SipVideoVisibility;
            set
            {
                _SipVideoVisibility = value;
                OnPropertyChanged(nameof(SipVideoVisibility));
            }
        }

        private Visibility _LocalVideoVisibility = Visibility.Hidden;
        public Visibility LocalVideoVisibility
        {
            get => _LocalVideoVisibility;
            set
            {
                _LocalVideoVisibility = value;
                OnPropertyChanged(nameof(LocalVideoVisibility));
            }
        }

        private void StartLocalVideo()
        {
            _doorPhoneMediaHandler.StartLocalVideo();
            LocalVideoVisibility = Visibility.Visible;
        }

        private void StopLocalVideo()
        {
            _doorPhoneMediaHandler.StopLocalVideo();
            LocalVideoVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Resumes the camera stream and shows it in place of the SIP video.
        /// </summary>
        private void ShowIpVideo()
        {
            Pause = false;
            ShowIpCamVideo = Visibility.Visible;
            SipVideoVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// Does nothing in audio-only mode, so the camera stays visible during an audio call.
        /// </summary>
        private void HideIpVideo()
        {
            if (AudioCallOnly)
            {
                return;
            }

            Pause = true;
            ShowIpCamVideo = Visibility.Hidden;
            SipVideoVisibility = Visibility.Visible;
        }

        public DelegateCommand<VoipConfigurationContainer> ApplySettingsCommand { get; set; }


        private int _SelectedTabIndex = 0;
        public int SelectedTabIndex
        {
            get => _SelectedTabIndex;
            set
            {
                _SelectedTabIndex = value;
                OnPropertyChanged(nameof(SelectedTabIndex));
            }
        }

        #region Callback-Delegates and Events

        public event ShowSettingsDialogDelegate OnShowSettingsDialog;

        #endregion

        /// <summary>
        /// Reads the config file only in client mode and only if it exists; otherwise the values
        /// applied in AfterLoad stay in effect.
        /// </summary>
        private void GetDoorPhoneSettingsFromConfig()
        {
            if (!AppFunctions.IsClient())
            {
                return;
            }

            if (File.Exists(DpSettingsManager.ConfigFile))
            {
                ReadSettingsFromConfig();
            }
        }

        /// <summary>
        /// Overwrites the fields with the file values. The codec lists must be non-null here,
        /// because they are cleared before being replaced. As in HandleApplySettingsCommand, an
        /// empty or unparseable camera URL pauses the camera before new connection settings are
        /// pushed.
        /// </summary>
        private void ReadSettingsFromConfig()
        {
            RegistrationRequired = DpSettingsManager.GetRegisterRequired();
            DisplayName = DpSettingsManager.GetDisplayName();
            UserName = DpSettingsManager.GetUserName();
            RegisterName = DpSettingsManager.GetRegisterName();
            RegisterPassword = DpSettingsManager.GetPassword();
            Proxy = DpSettingsManager.GetProxy();
            DomainServerHost = DpSettingsManager.GetDomain();
            Port = DpSettingsManager.GetDomainPort();

            DoorPhoneNumber = DpSettingsManager.GetDoorPhoneNumber();

            DTMFKeyLight = DpSettingsManager.GetDtmfLight();
            DTMFKeyOpen = DpSettingsManager.GetDtmfKey();

            AutoGainCtrl = DpSettingsManager.GetAutoGainCtrl();
            NoiseRedLevel = DpSettingsManager.GetNoiseRedLevel();
            EchoCancellation = DpSettingsManager.GetEchoCancellation();
            EchoDelay = DpSettingsManager.GetEchoDelay();
            MaxGain = DpSettingsManager.GetMaxGain();

            VideoCodecs.Clear();
            AudioCodecs.Clear();

            VideoCodecs = DpSettingsManager.GetVideoCodecs();
            if (VideoCodecs != null)
            {
                VideoCodecs.VideoQuality = DpSettingsManager.GetVideoQuality();
            }
            AudioCodecs = DpSettingsManager.GetAudioCodecs();

            KeepAliveInterval = DpSettingsManager.GetAliveInterval();
            AutoAnswer = DpSettingsManager.GetAutoAnswerSetting();
            AliveMode = ConvertToOzeki(DpSettingsManager.GetKeepAliveMode());

            RingToneFilePath = DpSettingsManager.GetRingToneFile();
            RingToneBackFilePath = DpSettingsManager.GetRingToneBackFile();
            RingToneOn = DpSettingsManager.GetRingToneOn();
            AudioCallOnly = DpSettingsManager.GetAudioCallOnly();

            DpIpCamUrl = DpSettingsManager.GetIpCamUrl();
            DpIpCamFramesPerSecond = DpSettingsManager.GetIpCamFps();
            DpIpCamUsername = DpSettingsManager.GetIpCamUsername();
            DpIpCamPassword = DpSettingsManager.GetIpCamPassword();
            if (string.IsNullOrEmpty(DpIpCamUrl) ||
                Uri.TryCreate(DpIpCamUrl, UriKind.RelativeOrAbsolute, out _) == false)
                Pause = true;
            SetCameraSettings(new CameraSetting
            {
                changedProperty = ChangedPropertyEnum.Connection,
                Url = DpIpCamUrl,
                Username = DpIpCamUsername,
                Password = DpIpCamPassword,
                FramesPerSecond = DpIpCamFramesPerSecond,
            });

            LocalIP = DpSettingsManager.GetLocalIP();
            TransportType = DpSettingsManager.GetTransportType();
            SrtpMode = DpSettingsManager.GetSrtpMode();
            AutoDetectNat = DpSettingsManager.GetAutoDetectNat();

            DpPropertiesList = DpSettingsManager.GetDoorPhonePropertiesList();
        }

        /// <summary>
        /// The manager is keyed by the solution ID and this component's ID, so each door-phone
        /// component has its own settings.
        /// </summary>
        private void InitDoorPhoneSettingsManager()
        {
            if (!AppFunctions.IsClient())
            {
                return;
            }

            DpSettingsManager = new DoorPhoneComponentSettingsManager(ComponentModelFacade.Singleton.GetSolutionID(), ID);
            DpSettingsManager.Initialize();
        }

        public void HideSettings()
        {
            SendDoorPhoneStateToComponent();
        }

        /// <summary>
        /// Called on every call-state change. It stops the ringback unconditionally, so a state
        /// other than ringing always leaves it silent.
        /// </summary>
        private void CheckStopRingback()
        {
            doorPhoneMediaHandler.StopRingback();
        }

        private void CheckStopRingtone()
        {
            doorPhoneMediaHandler.StopRingtone();
        }

        /// <summary>
        /// With null it restores the default camera: from the settings file in client mode, or from
        /// the default container in editor mode, and only if the URL differs from the current one.
        /// Otherwise it switches to the calling station's camera from the properties list. The
        /// station is matched by the far end's UserName, and a station without a CameraIP leaves
        /// the view unchanged.
        /// </summary>
        private void ChangeIpVideo(IPhoneCall IncomingCall)
        {
            try
            {
                if (IncomingCall == null)
                {
                    if (AppFunctions.IsClient())
                    {
                        if (!DpSettingsManager.GetIpCamUrl().Equals(DpIpCamUrl))
                        {
                            DpIpCamUrl = DpSettingsManager.GetIpCamUrl();
                            DpIpCamUsername = DpSettingsManager.GetIpCamUsername();
                            DpIpCamPassword = DpSettingsManager.GetIpCamPassword();
                            DpIpCamFramesPerSecond = DpSettingsManager.GetIpCamFps();
                            SetCameraSettings(new CameraSetting
                            {
                                changedProperty = ChangedPropertyEnum.Connection,
                                Url = DpIpCamUrl,
                                Username = DpIpCamUsername,
                                Password = DpIpCamPassword,
                                FramesPerSecond = DpIpCamFramesPerSecond,
                            });
                        }
                    }
                    else if (AppFunctions.IsEditor())
                    {
                        if (!DpDefaultSettingsContainer.IPCamSettings.DpIPCameraUrl.Equals(DpIpCamUrl))
                        {
                            DpIpCamUrl = DpDefaultSettingsContainer.IPCamSettings.DpIPCameraUrl;
                            DpIpCamUsername = DpDefaultSettingsContainer.IPCamSettings.DpIPCameraUsername;
                            DpIpCamPassword = DpDefaultSettingsContainer.IPCamSettings.DpIPCameraPassword;
                            DpIpCamFramesPerSecond = DpDefaultSettingsContainer.IPCamSettings.DpIPCameraFramesPerSecond;
                            SetCameraSettings(new CameraSetting
                            {
                                changedProperty = ChangedPropertyEnum.Connection,
                                Url = DpIpCamUrl,
                                Username = DpIpCamUsername,
                                Password = DpIpCamPassword,
                                FramesPerSecond = DpIpCamFramesPerSecond,
                            });
                        }
                    }
                    // An empty default URL clears Pause here.
                    if (string.IsNullOrEmpty(DpIpCamUrl))
                        Pause = false;
                }
                else
                {
                    DoorPhoneProperties dpp = DpPropertiesList.FirstOrDefault(x => x.Number == IncomingCall.OtherParty.UserName);

                    if (dpp != null && !string.IsNullOrEmpty(dpp.CameraIP))
                    {
                        Pause = true;
                        DpIpCamUrl = dpp.CameraIP;
                        DpIpCamUsername = dpp.CameraUserName == null ? string.Empty : dpp.CameraUserName;
                        DpIpCamPassword = dpp.CameraPassword == null ? string.Empty : dpp.CameraPassword;
                        // The frames-per-second value is taken from the station's CameraPort
                        // field, with 0 replaced by 1; for example 0 gives 1 and 5 gives 5.
                        DpIpCamFramesPerSecond = dpp.CameraPort == 0 ? 1 : dpp.CameraPort;
                        SetCameraSettings(new CameraSetting
                        {
                            changedProperty = ChangedPropertyEnum.Connection,
                            Url = DpIpCamUrl,
                            Username = DpIpCamUsername,
                            Password = DpIpCamPassword,
                            FramesPerSecond = DpIpCamFramesPerSecond,
                        });
                        Pause = false;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private CameraSetting _Setting = new CameraSetting();
        public CameraSetting Setting
        {
            get => _Setting;
            set
            {
                _Setting = value;
            }
        }

        /// <summary>
        /// Copies the connection data into the shared Setting instance and then publishes it
        /// through SetSettings.
        /// </summary>
        private void SetCameraSettings(CameraSetting setting)
        {
            Setting.Url = setting.Url;
            Setting.Password = setting.Password;
            Setting.Username = setting.Username;
            Setting.FramesPerSecond = setting.FramesPerSecond;
            Setting.changedProperty = ChangedPropertyEnum.Connection;
            SetSettings(ChangedPropertyEnum.Connection);
        }

        /// <summary>
        /// Setting is replaced by a clone before the change notification, so bindings receive a new
        /// object reference rather than the same instance they already hold.
        /// </summary>
        private void SetSettings(ChangedPropertyEnum changedProperty = ChangedPropertyEnum.Connection)
        {
            Setting.changedProperty = changedProperty;
            Setting = Setting.Clone() as CameraSetting;
            OnPropertyChanged(nameof(Setting));
        }
        #endregion
    }
}
