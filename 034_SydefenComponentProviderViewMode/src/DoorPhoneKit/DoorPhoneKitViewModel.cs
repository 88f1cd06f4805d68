using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Commands;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.ViewModelVisible.DoorPhone;
using Sydefen.DataPackets;
using Sydefen.DataPackets.MJpegDecoder;
using Sydefen.Definitions;
using Sydefen.Definitions.DoorPhone;
using Sydefen.Definitions.VoIP;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.Settings;
using Sydefen.Utils.VoIP;
using Ozeki.Common.Logger;
using Ozeki.Media;
using Ozeki.Media.Codec;
using Ozeki.Media.MediaHandlers;
using Ozeki.Network;
using Ozeki.Network.Nat;
using Ozeki.VoIP;
using Ozeki.VoIP.Media;
using Ozeki.VoIP.SDK;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using Timer = System.Timers.Timer;
using KeepAliveMode = Ozeki.VoIP.KeepAliveMode;

namespace Sydefen.ComponentProvider.ViewModelVisible.DoorPhoneKit
{
    /// <summary>
    /// Plain settings live in ordinary properties that raise no change notification. The stored
    /// properties (DoorPhoneId, DpDefaultSettingsContainer, and the DTMF and hang-up options) go
    /// through GetValue/SetValue under the keys registered in InitStaticProperties, so any key used
    /// in a getter must match one registered there.
    /// </summary>
    public class DoorPhoneKitViewModel : SydefenVisibleComponentViewModel, IVoipClientMachineSettings, ILogger
    {
        /// <summary>
        /// Created once by InitializeSoftPhone and kept for the component's lifetime. Later
        /// registration changes reuse it and replace only the phone line. It stays null until
        /// TurnOn, which is why the codec setters and the registration calls check for null first.
        /// </summary>
        private ISoftPhone softPhone;

        /// <summary>
        /// The current SIP line. CreatePhoneLine disposes and replaces it whenever settings change,
        /// so its state handler must be attached to each new instance. RegisterPhoneLine uses
        /// whichever instance is current when its task runs.
        /// </summary>
        private IPhoneLine phoneLine;
        /// <summary>
        /// The one active call. An incoming call is adopted only while this is null, and
        /// HangUpOrReject sets it back to null. Every DTMF, playback and door-open path reads it to
        /// decide whether anything is sent to the far end.
        /// </summary>
        private IPhoneCall call;

        /// <summary>
        /// One-shot timer created in TurnOn. It starts when a call begins ringing with AutoHangUp
        /// on and stops on answer or hang-up. Methods that call Stop on it, such as HangUpOrReject,
        /// depend on TurnOn having run.
        /// </summary>
        private Timer AutoHangUpTimer;
        /// <summary>
        /// One-shot timer started when a call is answered. When it fires, HideIpVideo replaces the
        /// IP-camera picture with the SIP video, so the camera stays visible for this delay after
        /// answering.
        /// </summary>
        private Timer _VoipVideoStreamDelayTimer;
        /// <summary>
        /// Set when a call enters a ringing state; cleared when it is answered, hung up or
        /// auto-hung-up.
        /// </summary>
        private bool _bIsRinging;
        /// <summary>
        /// Playback pipeline for audio files sent into the call: a player feeds mediaSender through
        /// connector. PlayMp3 disconnects and disposes the previous MP3 player before building a
        /// new one.
        /// </summary>
        private MP3StreamPlayback mp3Player;
        private PhoneCallAudioSender mediaSender;
        private MediaConnector connector;
        /// <summary>
        /// Loop flags for the DTMF sequence threads. The Start methods set them, the Stop methods
        /// clear them, and the sending thread checks them after each complete pass of the key
        /// string.
        /// </summary>
        private bool bOpenDoorSignalSending;
        private bool bLightSignalSending;

        #region VoIP Settings
        /// <summary>
        /// Fallback DTMF key strings for the door-open and light sequences, used when the caller
        /// has no per-door-phone token. GetDtmfNamedEvent maps each character to a tone.
        /// </summary>
        public string DTMFKeyOpen { get; set; }
        public string DTMFKeyLight { get; set; }
        public EiBNoiseReductionLevel NoiseRedLevel { get; set; }
        public bool EchoCancellation { get; set; }
        public bool AutoGainCtrl { get; set; }
        public int EchoDelay { get; set; }
        public int MaxGain { get; set; }
        /// <summary>
        /// Video codec entries matched by Name against the softphone's video codecs. IsSelected
        /// decides enable or disable, and the list also carries the VideoQuality that is persisted.
        /// </summary>
        public VideoCodecInfoList VideoCodecs { get; set; }
        /// <summary>
        /// Audio codec entries matched by Name against the softphone's audio codecs. Here the flag
        /// that enables a codec is IsChecked.
        /// </summary>
        public AudioCodecInfoList AudioCodecs { get; set; }
        private string _DpIpCamUrl = string.Empty;
        public string DpIpCamUrl { get => _DpIpCamUrl; set { _DpIpCamUrl = value; } }
        private string _DpIpCamUsername = string.Empty;
        public string DpIpCamUsername { get => _DpIpCamUsername; set { _DpIpCamUsername = value; } }
        private string _DpIpCamPassword = string.Empty;
        public string DpIpCamPassword { get => _DpIpCamPassword; set { _DpIpCamPassword = value; } }
        private bool _Pause = true;
        /// <summary>
        /// True keeps the IP-camera stream paused. The setter raises no change notification, so
        /// ShowIpVideo, HideIpVideo and the settings handler call OnPropertyChanged themselves
        /// after writing it.
        /// </summary>
        public bool Pause { get => _Pause; set { _Pause = value; } }
        private int _DpIpCamFramesPerSecond = 5;
        /// <summary>
        /// Starts at 5, but each path that applies camera settings (settings apply, config read,
        /// caller camera switch) writes 0 here before passing it on in a CameraSetting.
        /// </summary>
        public int DpIpCamFramesPerSecond { get => _DpIpCamFramesPerSecond; set { _DpIpCamFramesPerSecond = value; } }
        #endregion - END VoIP Settings

        #region KeepAliveSettings
        public KeepAliveMode AliveMode { get => _AliveMode; set { _AliveMode = value; } }
        private KeepAliveMode _AliveMode = KeepAliveMode.NoKeepAlive;
        public bool AutoAnswer { get => _AutoAnswer; set { _AutoAnswer = value; } }
        private bool _AutoAnswer;
        private int _KeepAliveInterval = 60;
        /// <summary>
        /// Values below 5 are raised to 5, so 2 becomes 5 while 60 is kept. The value reaches the
        /// phone line on the next CreatePhoneLine.
        /// </summary>
        public int KeepAliveInterval
        {
            get
            {
                return _KeepAliveInterval;
            }
            set
            {
                if (value < 5)
                    value = 5;
                _KeepAliveInterval = value;
            }
        }
        private bool _RingToneOn = true;
        public bool RingToneOn { get => _RingToneOn; set { _RingToneOn = value; } }
        private bool _AudioCallOnly;
        public bool AudioCallOnly { get => _AudioCallOnly; set { _AudioCallOnly = value; } }
        #endregion - END KeepAliveSettings

        #region NetworkSetting
        //Local IP
        private IPAddress _LocalIP;
        public IPAddress LocalIP { get => _LocalIP; set { _LocalIP = value; } }
        //Auto Detect Nat
        private bool _AutoDetectNat = true;
        public bool AutoDetectNat { get => _AutoDetectNat; set { _AutoDetectNat = value; } }
        //SRTP Mode
        private EibSRTPMode _SrtpMode = EibSRTPMode.MBYOptional;
        public EibSRTPMode SrtpMode { get => _SrtpMode; set { _SrtpMode = value; } }
        //Transport Type
        private EibTransportType _TransportType = EibTransportType.TLS;
        public EibTransportType TransportType { get => _TransportType; set { _TransportType = value; } }
        #endregion - END NetworkSetting

        #region Trigger Properties
        /// <summary>
        /// Stored under the key of DtmfSignalingMode, not under its own name, and holds the project
        /// enum. The setter mirrors the value into the runtime Ozeki DtmfSignalingMode by a numeric
        /// cast, so both enums must share numbering. The runtime value can still differ from the
        /// stored one, because InitDoorPhone sets it to RFC2833 directly.
        /// </summary>
        public EibDtmfSignalingMode EibDtmfSignalingMode
        {
            get { return (EibDtmfSignalingMode)GetValue(nameof(DtmfSignalingMode)); }
            set
            {
                SetValue(nameof(DtmfSignalingMode), value);
                DtmfSignalingMode = (DtmfSignalingMode)this.EibDtmfSignalingMode;
            }
        }
        public bool DtmfPlaySound
        {
            get { return (bool)GetValue(nameof(DtmfPlaySound)); }
            set { SetValue(nameof(DtmfPlaySound), value); }
        }
        /// <summary>
        /// Registration expiration passed to CreatePhoneLine, default 30. A change takes effect
        /// only when the line is next rebuilt.
        /// </summary>
        public int ExpirationTime
        {
            get { return (int)GetValue(nameof(ExpirationTime)); }
            set { SetValue(nameof(ExpirationTime), value); }
        }
        /// <summary>
        /// In seconds: the timer interval is this value times 1000, so the default of 120 gives
        /// 120000 ms.
        /// </summary>
        public int AutoHangUpTime
        {
            get { return (int)GetValue(nameof(AutoHangUpTime)); }
            set { SetValue(nameof(AutoHangUpTime), value); }
        }

        public bool AutoHangUp
        {
            get { return (bool)GetValue(nameof(AutoHangUp)); }
            set { SetValue(nameof(AutoHangUp), value); }
        }
        #endregion - END Trigger Properties

        #region DoorPhoneMediaHandler
        private DoorPhoneMediaHandler _doorPhoneMediaHandler;
        /// <summary>
        /// Created in InitDoorPhoneMediaHandler during TurnOn; the setter raises a change so the
        /// view rebinds to the new handler. It is null before TurnOn, so commands that touch the
        /// microphone, speaker or tones fail until then and are caught by their callers.
        /// </summary>
        public DoorPhoneMediaHandler doorPhoneMediaHandler { get => _doorPhoneMediaHandler; private set { _doorPhoneMediaHandler = value; OnPropertyChanged(nameof(doorPhoneMediaHandler)); } }
        #endregion - END DoorPhoneMediaHandler

        #region Door Phone Settings
        private string _StatusText = string.Empty;
        /// <summary>
        /// Holds the latest line state, call state, DTMF digit or error text. Many paths also
        /// forward it to the model with a SetStatus command.
        /// </summary>
        public string StatusText { get => _StatusText; private set { _StatusText = value; OnPropertyChanged(nameof(StatusText)); } }
        //ProxyServer
        private string _Proxy = string.Empty;
        public string Proxy { get => _Proxy; set { _Proxy = value; } }
        //Door Phone Number
        private string _DoorPhoneNumber = string.Empty;
        public string DoorPhoneNumber { get => _DoorPhoneNumber; set { _DoorPhoneNumber = value; } }

        #region SoftPhone Settings
        //Register Required
        private bool _RegistrationRequired = true;
        public bool RegistrationRequired { get => _RegistrationRequired; set { _RegistrationRequired = value; } }
        //Ring Tone File Path - Audio Ring Tone
        private string _RingToneFilePath = string.Empty;
        public string RingToneFilePath { get => _RingToneFilePath; set { _RingToneFilePath = value; } }
        //Ring Tone Back File Path - Audio Back Ring Tone
        private string _RingToneBackFilePath = string.Empty;
        public string RingToneBackFilePath { get => _RingToneBackFilePath; set { _RingToneBackFilePath = value; } }
        //SoftPhone Display Name
        private string _DisplayName = string.Empty;
        public string DisplayName { get => _DisplayName; set { _DisplayName = value; } }
        //SoftPhone User Name
        private string _UserName = string.Empty;
        public string UserName { get => _UserName; set { _UserName = value; } }
        //SoftPhone Register Name
        private string _RegisterName = string.Empty;
        public string RegisterName { get => _RegisterName; set { _RegisterName = value; } }
        //SoftPhone Password
        private string _RegisterPassword = string.Empty;
        public string RegisterPassword { get => _RegisterPassword; set { _RegisterPassword = value; } }
        //SoftPhone Host
        private string _DomainServerHost = string.Empty;
        public string DomainServerHost { get => _DomainServerHost; set { _DomainServerHost = value; } }
        //SoftPhone Port
        private int _Port = 5060;
        public int Port { get => _Port; set { _Port = value; } }
        #endregion - END SoftPhone Settings
        #endregion - END Door Phone Settings

        #region Door phone list and controller components list
        private DoorPhonePropertiesList _DpPropertiesList = new DoorPhonePropertiesList();
        public DoorPhonePropertiesList DpPropertiesList { get => _DpPropertiesList; set { _DpPropertiesList = value; } }
        #endregion - END Door phone list and controller components list
        /// <summary>
        /// Stored property, registered with a fresh Guid as its default in InitStaticProperties.
        /// </summary>
        private Guid DoorPhoneId
        {
            get { return (Guid)GetValue(nameof(DoorPhoneId)); }
            set { SetValue(nameof(DoorPhoneId), value); }
        }

        /// <summary>
        /// Signaling mode used when DTMF is sent on the call. It is set from the stored Eib value,
        /// or fixed to RFC2833 by InitDoorPhone.
        /// </summary>
        public Ozeki.VoIP.DtmfSignalingMode DtmfSignalingMode { get; set; }

        #region Static methods to get XML fields properly for certain elements

        /// <summary>
        /// Registers each stored property with its type and default; GetValue depends on this
        /// having run. DtmfSignalingMode is registered with the Eib enum type that
        /// EibDtmfSignalingMode reads back. The method then creates ApplySettingsCommand and pushes
        /// the default container's camera URL and credentials into Setting with zero frames per
        /// second.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty(nameof(DoorPhoneId), typeof(Guid), 129, Guid.NewGuid());
            AddProperty(nameof(DpDefaultSettingsContainer), typeof(VoipConfigurationContainer), 0, new VoipConfigurationContainer());
            AddProperty(nameof(DtmfSignalingMode), typeof(EibDtmfSignalingMode), 0, EibDtmfSignalingMode.Inband);
            AddProperty(nameof(DtmfPlaySound), typeof(bool), 0, false);
            AddProperty(nameof(ExpirationTime), typeof(int), 0, 30);
            AddProperty(nameof(AutoHangUpTime), typeof(int), 0, 120);
            AddProperty(nameof(AutoHangUp), typeof(bool), 0, true);
            ApplySettingsCommand = new DelegateCommand<VoipConfigurationContainer>(HandleApplySettingsCommand);
            SetCameraSettings(new CameraSetting() { changedProperty = ChangedPropertyEnum.All, Url = this.DpDefaultSettingsContainer.IPCamSettings.DpIPCameraUrl, Username = this.DpDefaultSettingsContainer.IPCamSettings.DpIPCameraUsername, FramesPerSecond = 0, Password = this.DpDefaultSettingsContainer.IPCamSettings.DpIPCameraPassword });
        }
        #endregion - END Static methods to get XML fields properly for certain elements


        #region Commands
        public DelegateCommand<VoipConfigurationContainer> ApplySettingsCommand { get; set; }
        #endregion - END Commands

        /// <summary>
        /// Runs the full apply on the stored editor container, which also persists on a client and
        /// re-registers the line. It then syncs the runtime DTMF mode from the stored value.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            HandleApplySettingsCommand(this.DpDefaultSettingsContainer);
            this.DtmfSignalingMode = (DtmfSignalingMode)this.EibDtmfSignalingMode;
        }

        /// <summary>
        /// Copies each non-null section of the container into the fields. A null section leaves the
        /// current values unchanged, and a null container does nothing at all. The ring-tone paths
        /// and the ring-tone and audio-only flags are copied without a null check. Afterwards the
        /// values are persisted and the line is rebuilt, which blocks this thread for about five
        /// seconds inside ChangeRegistration. Any exception is logged and skips the remaining
        /// steps.
        /// </summary>
        private void HandleApplySettingsCommand(VoipConfigurationContainer data)
        {
            try
            {
                if (data == null)
                {
                    return;
                }
                this.RingToneFilePath = data.RingToneFilePath;
                this.RingToneBackFilePath = data.RingToneBackFilePath;
                RingToneOn = data.RingToneOn;
                this.AudioCallOnly = data.AudioCallOnly;
                //Notify MediaHandler
                if (this.doorPhoneMediaHandler != null)
                {
                    // Before TurnOn there is no media handler yet; the paths stored above are
                    // handed to it by Init in InitDoorPhoneMediaHandler.
                    this.doorPhoneMediaHandler.SetRingTone(RingToneFilePath);
                    this.doorPhoneMediaHandler.SetRingBackTone(RingToneBackFilePath);
                }
                //Set current VoIP Configuration
                if (data.SIPAccount != null)
                {
                    this.DisplayName = data.SIPAccount.DisplayName;
                    this.UserName = data.SIPAccount.UserName;
                    this.DomainServerHost = data.SIPAccount.DomainHost;
                    this.RegisterName = data.SIPAccount.RegisterName;
                    this.RegistrationRequired = data.SIPAccount.RegistrationRequired;
                    this.RegisterPassword = data.SIPAccount.RegisterPassword;
                    this.Port = data.SIPAccount.DomainPort;
                    this.Proxy = data.SIPAccount.Proxy;
                }
                if (data.DPSettings != null)
                {
                    this.DoorPhoneNumber = data.DPSettings.DoorPhoneNumber;
                    this.DTMFKeyLight = data.DPSettings.LightDtmfSignal;
                    this.DTMFKeyOpen = data.DPSettings.KeyDtmfSignal;
                }
                if (data.VoiceQualitySettings != null)
                {
                    this.AutoGainCtrl = data.VoiceQualitySettings.AutoGainControl;
                    this.NoiseRedLevel = data.VoiceQualitySettings.NoiseReductionLevel;
                    this.EchoCancellation = data.VoiceQualitySettings.EchoCancellation;
                    this.EchoDelay = data.VoiceQualitySettings.EchoDelay;
                    this.MaxGain = data.VoiceQualitySettings.MaxGain;
                }
                if (data.VideoCodecSettings != null)
                {
                    this.VideoCodecs = data.VideoCodecSettings;
                    this.VideoCodecs.VideoQuality = data.VideoCodecSettings.VideoQuality;
                }
                if (data.AudioCodecSettings != null)
                {
                    this.AudioCodecs = data.AudioCodecSettings;
                }
                if (data.PhoneLineSetting != null)
                {
                    // Passes through the KeepAliveInterval setter, so values below 5 become 5.
                    this.KeepAliveInterval = data.PhoneLineSetting.KeepAliveInterval;
                    this.AutoAnswer = data.PhoneLineSetting.AutoAnswer;
                    // Numeric cast between the settings enum and the Ozeki KeepAliveMode; both
                    // must use the same numbering.
                    this.AliveMode = (KeepAliveMode)data.PhoneLineSetting.KeepAliveMode;
                }
                if (data.NetworkSetting != null)
                {
                    this.LocalIP = data.NetworkSetting.LocalIP;
                    this.TransportType = data.NetworkSetting.TransportType;
                    this.SrtpMode = data.NetworkSetting.SRTPMode;
                    this.AutoDetectNat = data.NetworkSetting.AutoDetectNat;
                }
                if (data.IPCamSettings != null)
                {

                    this.DpIpCamUrl = data.IPCamSettings.DpIPCameraUrl;
                    this.DpIpCamUsername = data.IPCamSettings.DpIPCameraUsername;
                    this.DpIpCamPassword = data.IPCamSettings.DpIPCameraPassword;
                    // The frame rate is forced to 0, whatever the container holds, before the
                    // camera settings are pushed to the view.
                    this.DpIpCamFramesPerSecond = 0;
                    SetCameraSettings(new CameraSetting() { changedProperty = ChangedPropertyEnum.All, Url = DpIpCamUrl, Username = DpIpCamUsername, Password = DpIpCamPassword, FramesPerSecond = DpIpCamFramesPerSecond });
                    // Pauses the camera when the URL is empty or not a URI. With
                    // UriKind.RelativeOrAbsolute a plain word such as "cam1" is accepted as a
                    // relative URI, so the check mostly separates empty URLs from non-empty ones.
                    if (string.IsNullOrEmpty(data.IPCamSettings.DpIPCameraUrl) || !(Uri.TryCreate(data.IPCamSettings.DpIPCameraUrl, UriKind.RelativeOrAbsolute, out Uri uriParsed)))
                    {
                        this.Pause = true;
                        OnPropertyChanged(nameof(Pause));
                    }
                    else
                    {
                        this.Pause = false;
                        OnPropertyChanged(nameof(Pause));
                    }
                }
                if (data.DpPropertiesList != null)
                {
                    this.DpPropertiesList = data.DpPropertiesList;
                }
                // Persists first and then rebuilds the line, so the stored file and the registered
                // account match. An exception in StoreCurrentVoipConfig skips the re-registration.
                StoreCurrentVoipConfig();
                ChangeRegistration();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Writes every field into the settings manager, which exists only on a client. On other
        /// app types, or before TurnOn, it returns without storing. Reading
        /// VideoCodecs.VideoQuality requires VideoCodecs to be set; otherwise the exception goes to
        /// the caller's catch.
        /// </summary>
        private void StoreCurrentVoipConfig()
        {
            if (!AppFunctions.IsClient())
            {
                return;
            }
            if (DpSettingsManager is null) { return; }

            DpSettingsManager.SetDisplayName(DisplayName);
            DpSettingsManager.SetDomain(DomainServerHost);
            DpSettingsManager.SetDomainPort(Port);
            DpSettingsManager.SetPassword(RegisterPassword);
            DpSettingsManager.SetRegisterName(RegisterName);
            DpSettingsManager.SetUserName(UserName);
            DpSettingsManager.SetProxy(Proxy);
            DpSettingsManager.SetRegisterRequired(RegistrationRequired);

            DpSettingsManager.SetDoorPhoneNumber(this.DoorPhoneNumber);
            DpSettingsManager.SetDtmfKey(this.DTMFKeyOpen);
            DpSettingsManager.SetDtmfLight(this.DTMFKeyLight);
            DpSettingsManager.SetNoiseRedLevel(this.NoiseRedLevel);
            DpSettingsManager.SetAutoGainCtrl(this.AutoGainCtrl);
            DpSettingsManager.SetEchoCancellation(this.EchoCancellation);
            DpSettingsManager.SetEchoDelay(this.EchoDelay);
            DpSettingsManager.SetMaxGain(this.MaxGain);
            DpSettingsManager.SetVideoCodecs(this.VideoCodecs);
            DpSettingsManager.SetAudioCodecs(this.AudioCodecs);
            DpSettingsManager.SetVideoQuality(this.VideoCodecs.VideoQuality);
            DpSettingsManager.SetKeepAliveMode((Sydefen.Utils.Settings.KeepAliveMode)this.AliveMode);
            DpSettingsManager.SetKeepAliveInterval(this.KeepAliveInterval);
            DpSettingsManager.SetAutoAnswerSetting(this.AutoAnswer);
            DpSettingsManager.SetRingToneBackFile(this.RingToneBackFilePath);
            DpSettingsManager.SetRingToneFile(this.RingToneFilePath);
            DpSettingsManager.SetRingToneOn(this.RingToneOn);
            DpSettingsManager.SetAudioCallOnly(this.AudioCallOnly);
            DpSettingsManager.SetIpCamUrl(this.DpIpCamUrl);
            DpSettingsManager.SetIpCamFps(this.DpIpCamFramesPerSecond);
            DpSettingsManager.SetIpCamUsername(this.DpIpCamUsername);
            DpSettingsManager.SetIpCamPassword(this.DpIpCamPassword);
            DpSettingsManager.SetLocalIP(this.LocalIP);
            DpSettingsManager.SetAutoDetectNat(this.AutoDetectNat);
            DpSettingsManager.SetSrtpMode(this.SrtpMode);
            DpSettingsManager.SetTransportType(this.TransportType);
        }

        /// <summary>
        /// Order matters. The settings manager must exist before the config file is read, and the
        /// config must be read before InitDoorPhone so the new line uses the stored account. The
        /// auto-hang-up timer is available only once this method finishes.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            InitDoorPhoneSettingsManager();
            GetDoorPhoneSettingsFromConfig();
            InitDoorPhone();
            ShowIpVideo();
            InitAutoHangupTimer();
        }

        /// <summary>
        /// Uses the current AutoHangUpTime; TriggerAutoHangUpTime updates the interval later.
        /// System.Timers.Timer rejects an interval of zero or less, so an AutoHangUpTime of 0 makes
        /// this throw out of TurnOn.
        /// </summary>
        private void InitAutoHangupTimer()
        {
            AutoHangUpTimer = new Timer();
            AutoHangUpTimer.AutoReset = false;
            AutoHangUpTimer.Interval = AutoHangUpTime * 1000;
            AutoHangUpTimer.Elapsed += AutoHangUpTimer_Elapsed;
        }

        /// <summary>
        /// Runs on a thread-pool thread. It hangs up only if the call is still Ringing or
        /// InProgress, so a call answered just before the timer fires is left alone. The finally
        /// stops the timer in every case.
        /// </summary>
        private void AutoHangUpTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // hang up
                if (call != null)
                {
                    if (call.CallState == CallState.Ringing || call.CallState == CallState.InProgress)
                    {
                        _bIsRinging = false;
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
                AutoHangUpTimer.Stop();
            }
        }

        /// <summary>
        /// Any DoorPhoneTCDP packet unpauses the IP camera. The Pause setter raises no
        /// notification, so bindings see the change only at the next explicit OnPropertyChanged for
        /// Pause.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            try
            {
                if (value is DoorPhoneTCDP loDp)
                {
                    if (loDp.StateRequest)
                    {
                        var stateData = new DoorPhoneStatePacket
                        {
                            PhoneLineState = StatusText,
                            MicroPhoneLevel = this._doorPhoneMediaHandler.Microphone.Volume,
                            SpeakerLevel = this._doorPhoneMediaHandler.Speaker.Volume
                        };
                    }
                    this.Pause = false;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Only DoorPhoneKitCommandPacket values are handled here; other packets go to the base
        /// only. Exceptions from any command, such as a bad conversion of Data or a missing media
        /// handler, are logged.
        /// </summary>
        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromComponentModel(value);

            DoorPhoneKitCommandPacket cmd = value as DoorPhoneKitCommandPacket;
            try
            {
                if (cmd != null)
                {
                    DoCommand(cmd);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Data is read per command: DTMF commands convert it to an int, volume commands expect a
        /// boxed float, and PlayAudio and Call expect a string. Command types not listed are
        /// ignored.
        /// </summary>
        private void DoCommand(DoorPhoneKitCommandPacket cmd)
        {
            switch (cmd.DoorPhoneCommand)
            {
                case DoorPhoneKitCommandType.StartDTMF:
                    // Convert.ToInt32 accepts numbers and numeric strings; anything else throws to
                    // the caller's catch.
                    StartDtmfSignal(Convert.ToInt32(cmd.Data));
                    break;
                case DoorPhoneKitCommandType.StopDTMF:
                    StopDtmfSignal(Convert.ToInt32(cmd.Data));
                    break;
                case DoorPhoneKitCommandType.SetMicroMute:
                    this.doorPhoneMediaHandler.Microphone.Muted = true;
                    break;
                case DoorPhoneKitCommandType.SetMicroUnmute:
                    this.doorPhoneMediaHandler.Microphone.Muted = false;
                    break;
                case DoorPhoneKitCommandType.SetSpeakerMute:
                    this.doorPhoneMediaHandler.Speaker.Muted = true;
                    break;
                case DoorPhoneKitCommandType.SetSpeakerUnmute:
                    this.doorPhoneMediaHandler.Speaker.Muted = false;
                    break;
                case DoorPhoneKitCommandType.CallOrAccept:
                    CallOrAccept();
                    break;
                case DoorPhoneKitCommandType.Accept:
                    Accept();
                    break;
                case DoorPhoneKitCommandType.HangUpOrReject:
                    HangUpOrReject();
                    break;
                case DoorPhoneKitCommandType.SetMicroPhoneVolume:
                    SetMicroPhoneVolume(cmd.Data);
                    break;
                case DoorPhoneKitCommandType.SetSpeakerVolume:
                    SetSpeakerVolume(cmd.Data);
                    break;
                case DoorPhoneKitCommandType.PlayAudio:
                    PlayAudio(cmd.Data as string);
                    break;
                case DoorPhoneKitCommandType.ShowSettingsDialog:
                    ShowSettingsDialog();
                    break;
                case DoorPhoneKitCommandType.ShowIpVideo:
                    ShowIpVideo();
                    break;
                case DoorPhoneKitCommandType.HideIpVideo:
                    HideIpVideo();
                    break;
                case DoorPhoneKitCommandType.StartLocalVideo:
                    StartLocalVideo();
                    break;
                case DoorPhoneKitCommandType.StopLocalVideo:
                    StopLocalVideo();
                    break;
                case DoorPhoneKitCommandType.ShowStatusText:
                    this.ShowStatusText = Visibility.Visible;
                    break;
                case DoorPhoneKitCommandType.HideStatusText:
                    this.ShowStatusText = Visibility.Collapsed;
                    break;
                // The caller's entry in DpPropertiesList is found by matching its Number to the
                // remote user name. If the entry has a signal endpoint IP, the DoorOpenToken is
                // sent once over TCP; otherwise the token is sent as a repeating DTMF sequence.
                // With no entry or no call, an empty key is passed, which makes the sequence fall
                // back to DTMFKeyOpen.
                case DoorPhoneKitCommandType.StartOpenDoorSequence:
                    if (call != null)
                    {
                        var doorPhoneProperties = DpPropertiesList.FirstOrDefault(x => x.Number == call.OtherParty.UserName);
                        if (doorPhoneProperties != null)
                        {
                            if (!string.IsNullOrEmpty(doorPhoneProperties.SignalEndPointIP))
                            {
                                SendTokenViaTcp(doorPhoneProperties.SignalEndPointIP, doorPhoneProperties.SignalEndPointPort, doorPhoneProperties.DoorOpenToken);
                            }
                            else
                            {
                                StartOpenDoorDtmfSignalSequence(85, 35, doorPhoneProperties.DoorOpenToken);
                            }
                        }
                        else
                        {
                            StartOpenDoorDtmfSignalSequence(85, 35, string.Empty);
                        }
                    }
                    else
                    {
                        StartOpenDoorDtmfSignalSequence(85, 35, string.Empty);
                    }
                    break;
                // Only clears the loop flag; the sending thread finishes its current pass of the
                // key string before it stops. A token already sent over TCP has nothing to stop.
                case DoorPhoneKitCommandType.StopOpenDoorSequence:
                    StopOpenDoorDtmfSignalSequence();
                    break;
                // Same lookup as the door-open case, using LightSwitchToken and falling back to
                // DTMFKeyLight.
                case DoorPhoneKitCommandType.StartLightSequence:
                    if (call != null)
                    {
                        var doorPhoneProperties = DpPropertiesList.FirstOrDefault(x => x.Number == call.OtherParty.UserName);
                        if (doorPhoneProperties != null)
                        {
                            if (!string.IsNullOrEmpty(doorPhoneProperties.SignalEndPointIP))
                            {
                                SendTokenViaTcp(doorPhoneProperties.SignalEndPointIP, doorPhoneProperties.SignalEndPointPort, doorPhoneProperties.LightSwitchToken);
                            }
                            else
                            {
                                StartLightDtmfSignalSequence(85, 35, doorPhoneProperties.LightSwitchToken);
                            }
                        }
                        else
                        {
                            StartLightDtmfSignalSequence(85, 35, string.Empty);
                        }
                    }
                    else
                    {
                        StartLightDtmfSignalSequence(85, 35, string.Empty);
                    }

                    break;
                case DoorPhoneKitCommandType.StopLightSequence:
                    StopLightDtmfSignalSequence();
                    break;
                case DoorPhoneKitCommandType.Call:
                    Call(cmd.Data as string);
                    break;
                // Rebuilds and re-registers the line from the fields already set, without reading
                // any container; this blocks the thread for about five seconds.
                case DoorPhoneKitCommandType.ApplySettings:
                    ChangeRegistration();
                    break;
            }
        }

        /// <summary>
        /// An unparsable IP address returns silently. The socket is IPv4 only, so an IPv6 address
        /// fails at Connect and is logged. Connect and Send run synchronously on the calling
        /// thread. The token is encoded as ASCII, so any non-ASCII character is sent as '?'.
        /// </summary>
        private void SendTokenViaTcp(string IpAddress, int Port, string Token)
        {
            bool ipAdressOk = IPAddress.TryParse(IpAddress, out IPAddress ip);
            if (!ipAdressOk)
            {
                return;
            }
            try
            {
                IPEndPoint ipe = new IPEndPoint(ip, Port);
                Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                socket.Connect(ipe);
                SimpleTrace.Info("Connection to " + ipe.ToString() + " established.");

                byte[] data = System.Text.Encoding.ASCII.GetBytes(Token);

                socket.Send(data);
                SimpleTrace.Info("Message was sent.");

                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Acts only on a client, and only if a handler is attached to OnShowSettingsDialog.
        /// </summary>
        private void ShowSettingsDialog()
        {
            if (!AppFunctions.IsClient())
            {
                return;
            }
            if (this.OnShowSettingsDialog != null)
            {
                this.OnShowSettingsDialog();
            }
        }

        /// <summary>
        /// The value must be a boxed float: 0.5f is applied, while a boxed double 0.5 or an int
        /// gives null from the as-cast and is ignored. After the volume is set, the handler's
        /// MicrophoneLevel is reported back to the model.
        /// </summary>
        public void SetMicroPhoneVolume(object Volume)
        {
            float? floatValue = Volume as float?;
            if (floatValue.HasValue)
            {
                this._doorPhoneMediaHandler.Microphone.Volume = floatValue.Value;
                this.SendCommandPacketToComponent(DoorPhoneKitCommandType.SetMicroPhoneLevel, this._doorPhoneMediaHandler.MicrophoneLevel);
            }
        }

        /// <summary>
        /// Same rules as SetMicroPhoneVolume, applied to the speaker and reporting SpeakerLevel.
        /// </summary>
        public void SetSpeakerVolume(object Volume)
        {
            float? floatValue = Volume as float?;
            if (floatValue.HasValue)
            {
                this._doorPhoneMediaHandler.Speaker.Volume = floatValue.Value;
                this.SendCommandPacketToComponent(DoorPhoneKitCommandType.SetSpeakerLevel, this._doorPhoneMediaHandler.SpeakerLevel);
            }
        }

        #region Trigger

        /// <summary>
        /// The base handles the value first. For the six names below, the local helper's result
        /// replaces the base result; any other name returns what the base reported.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bHandled = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            switch (sInternalPropertyName)
            {
                case nameof(DpDefaultSettingsContainer):
                    bHandled = TriggerDpDefaultSettingsContainer(Value, ref ErrorMessage);
                    break;
                case nameof(DtmfPlaySound):
                    bHandled = TriggerDtmfPlaySound(Value, ref ErrorMessage);
                    break;
                case nameof(DtmfSignalingMode):
                    bHandled = TriggerDtmfSignalingMode(Value, ref ErrorMessage);
                    break;
                case nameof(AutoHangUpTime):
                    bHandled = TriggerAutoHangUpTime(Value, ref ErrorMessage);
                    break;
                case nameof(AutoHangUp):
                    bHandled = TriggerAutoHangUp(Value, ref ErrorMessage);
                    break;
                case nameof(ExpirationTime):
                    bHandled = TriggerExpirationTime(Value, ref ErrorMessage);
                    break;
            }
            return bHandled;
        }

        /// <summary>
        /// The cast throws for null or for a value of another type; the helper then reports false
        /// with the exception message.
        /// </summary>
        private bool TriggerAutoHangUp(object value, ref string ErrorMessage)
        {
            bool bHandled = true;
            try
            {
                var autoHangUp = (bool)value;
                this.AutoHangUp = autoHangUp;
            }
            catch (Exception ex)
            {
                bHandled = false;
                ErrorMessage = ex.Message;
            }
            return bHandled;
        }

        /// <summary>
        /// Stores the new expiration; the line picks it up on its next rebuild.
        /// </summary>
        private bool TriggerExpirationTime(object value, ref string ErrorMessage)
        {
            bool bHandled = true;
            try
            {
                int expiration = (int)value;
                this.ExpirationTime = expiration;
            }
            catch (Exception ex)
            {
                bHandled = false;
                ErrorMessage = ex.Message;
            }
            return bHandled;
        }

        /// <summary>
        /// The stored value is written before the timer interval. If setting the interval throws
        /// (no timer before TurnOn, or a value of 0 or less), the stored value has already changed
        /// although false is returned.
        /// </summary>
        private bool TriggerAutoHangUpTime(object value, ref string ErrorMessage)
        {
            bool bHandled = true;
            try
            {
                int autoHangUpTime = (int)value;
                this.AutoHangUpTime = autoHangUpTime;
                this.AutoHangUpTimer.Interval = this.AutoHangUpTime * 1000;
            }
            catch (Exception ex)
            {
                bHandled = false;
                ErrorMessage = ex.Message;
            }
            return bHandled;
        }

        /// <summary>
        /// Goes through the EibDtmfSignalingMode setter, so the runtime Ozeki mode changes too.
        /// </summary>
        private bool TriggerDtmfSignalingMode(object value, ref string ErrorMessage)
        {
            bool bHandled = true;
            try
            {
                EibDtmfSignalingMode signalingMode = (EibDtmfSignalingMode)value;
                this.EibDtmfSignalingMode = signalingMode;
            }
            catch (Exception ex)
            {
                bHandled = false;
                ErrorMessage = ex.Message;
            }
            return bHandled;
        }

        /// <summary>
        /// Read at each DTMF start, so the change applies from the next tone.
        /// </summary>
        private bool TriggerDtmfPlaySound(object value, ref string ErrorMessage)
        {
            bool bHandled = true;
            try
            {
                bool playSound = (bool)value;
                this.DtmfPlaySound = playSound;
            }
            catch (Exception ex)
            {
                bHandled = false;
                ErrorMessage = ex.Message;
            }
            return bHandled;
        }

        /// <summary>
        /// A null value skips the apply but still reports true. A non-null value is stored and
        /// applied through HandleApplySettingsCommand, which also persists and re-registers. Unlike
        /// the other helpers, this one returns the full exception text and logs it.
        /// </summary>
        private bool TriggerDpDefaultSettingsContainer(object value, ref string ErrorMessage)
        {
            bool bHandled = false;
            try
            {
                VoipConfigurationContainer loDefaultSettings = value as VoipConfigurationContainer;
                if (value != null)
                {
                    this.DpDefaultSettingsContainer = loDefaultSettings;
                    HandleApplySettingsCommand(loDefaultSettings);
                }
                bHandled = true;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.ToString();
                SimpleTrace.Error(ex.ToString());
            }
            return bHandled;
        }
        #endregion

        /// <summary>
        /// Builds the softphone and line first, then the media handler. The runtime DTMF mode is
        /// fixed to RFC2833 here regardless of the stored mode. The video delay timer takes its
        /// interval from the client configuration on a client, and from SipVideoStreamDelay (1000
        /// ms by default) in the editor.
        /// </summary>
        private void InitDoorPhone()
        {
            InitializeSoftPhone();
            InitDoorPhoneMediaHandler();
            InitLogger();
            this.DtmfSignalingMode = DtmfSignalingMode.RFC2833;
            if (AppFunctions.IsClient())
            {
                _VoipVideoStreamDelayTimer = new Timer() { AutoReset = false, Interval = ClientConfigSettingsManager.Singleton.GetSipVideoStreamDelay() };
            }
            else if (AppFunctions.IsEditor())
            {
                _VoipVideoStreamDelayTimer = new Timer() { AutoReset = false, Interval = SipVideoStreamDelay };
            }
            _VoipVideoStreamDelayTimer.Elapsed += _VoipVideoStreamDelayTimer_Elapsed;
        }

        #region SoftPhone
        /// <summary>
        /// Unregisters the current line and waits five seconds on the calling thread. It then
        /// builds a new line, applies the codec choices and starts registration in the background.
        /// Callers include the settings handler, the ApplySettings command and the line-state
        /// handler when the line reports Unregistered.
        /// </summary>
        private void ChangeRegistration()
        {
            try
            {
                UnregisterPhoneLine();
                Thread.Sleep(5000);
                CreatePhoneLine();
                SetAudioCodecs();
                SetVideoCodecs();
                RegisterPhoneLine();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Creates the softphone only the first time. Removing the IncomingCall handler before
        /// adding it keeps a single subscription. Registration starts on a background task, so the
        /// codec setup that follows can run while registration is still in progress. Errors show
        /// their message in StatusText.
        /// </summary>
        private void InitializeSoftPhone()
        {
            try
            {
                #region VOIP Variables
                ////Init VoIP Integration
                if (softPhone == null)
                {
                    softPhone = SoftPhoneFactory.CreateSoftPhone(SoftPhoneFactory.GetLocalIP(), 5000, 10000, 5060);
                    softPhone.IncomingCall -= softPhone_IncomingCall;
                    softPhone.IncomingCall += softPhone_IncomingCall;
                }
                CreatePhoneLine();
                RegisterPhoneLine();

                SetAudioCodecs();
                SetVideoCodecs();
                #endregion
            }
            catch (Exception ex)
            {
                StatusText = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The account is built from the current fields before the old line is disposed. Transport,
        /// NAT and SRTP are fixed here to UDP, no traversal and inactive SRTP, independent of the
        /// TransportType, SrtpMode and AutoDetectNat properties. The state handler is removed
        /// before being added, so a line never gets it twice. Errors go only to debug output and
        /// can leave phoneLine null.
        /// </summary>
        private void CreatePhoneLine()
        {
            try
            {
                var sipAccount = new SIPAccount(RegistrationRequired, DisplayName, UserName, RegisterName, RegisterPassword, DomainServerHost, Port, Proxy);
                if (phoneLine != null)
                {
                    phoneLine.Dispose();
                    phoneLine = null;
                }
                phoneLine = softPhone.CreatePhoneLine(sipAccount, new NatConfiguration(NatTraversalMethod.None), Ozeki.Network.TransportType.Udp, SRTPMode.Inactive, ExpirationTime);
                if (phoneLine != null)
                {
                    phoneLine.PhoneLineStateChanged -= phoneLine_PhoneLineStateChanged;
                    phoneLine.PhoneLineStateChanged += phoneLine_PhoneLineStateChanged;
                    phoneLine.KeepAliveInterval = KeepAliveInterval;
                    phoneLine.KeepAliveMode = AliveMode;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Returns at once; the outcome arrives later through PhoneLineStateChanged. The lambda
        /// reads phoneLine when the task runs, not when it is queued, so if the line is replaced in
        /// between, the newer line is the one registered.
        /// </summary>
        public void RegisterPhoneLine()
        {
            try
            {
                Task.Run(() =>
                {
                    try
                    {
                        softPhone?.RegisterPhoneLine(phoneLine);
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.DebugError(ex.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Synchronous; a null softphone is skipped.
        /// </summary>
        public void UnregisterPhoneLine()
        {
            try
            {
                softPhone?.UnregisterPhoneLine(phoneLine);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }

        /// <summary>
        /// Each run of TurnOn replaces any earlier handler with a new one; the ring-tone paths
        /// known at that moment are passed to Init.
        /// </summary>
        private void InitDoorPhoneMediaHandler()
        {
            doorPhoneMediaHandler = new DoorPhoneMediaHandler();
            doorPhoneMediaHandler.Init(RingToneFilePath, RingToneBackFilePath);
        }

        /// <summary>
        /// Creates two nested folders under the roaming application-data folder. Failures are
        /// logged and do not stop InitDoorPhone.
        /// </summary>
        private void InitLogger()
        {
            try
            {
                string appDataFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Ozeki");
                if (!System.IO.Directory.Exists(appDataFolder))
                {
                    System.IO.Directory.CreateDirectory(appDataFolder);
                }
                appDataFolder = System.IO.Path.Combine(appDataFolder, "Ozeki Demo Softphone");
                if (!System.IO.Directory.Exists(appDataFolder))
                {
                    System.IO.Directory.CreateDirectory(appDataFolder);
                }
                string path = System.IO.Path.Combine(appDataFolder, "log.txt");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Wraps the command type and data in a packet tagged with this component's ID and sends it
        /// to the model. Failures are logged, so callers continue.
        /// </summary>
        private void SendCommandPacketToComponent(DoorPhoneKitCommandType CmdType, object Data)
        {
            try
            {
                DoorPhoneKitCommandPacket cmd = new DoorPhoneKitCommandPacket(ID);
                cmd.DoorPhoneCommand = CmdType;
                cmd.Data = Data;
                LayerCommunicationFacade.Singleton.SendCommandToModel(cmd);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Every state except RegRequired is shown in StatusText. An Unregistered state triggers a
        /// full re-registration, which blocks this event thread for about five seconds.
        /// </summary>
        private void phoneLine_PhoneLineStateChanged(object sender, VoIPEventArgs<PhoneLineState> e)
        {
            if (e.Item != Ozeki.VoIP.PhoneLineState.RegRequired)
            {
                StatusText = e.Item.ToString();
            }

            if (e.Item == Ozeki.VoIP.PhoneLineState.Unregistered)
            {
                ChangeRegistration();
            }
            SimpleTrace.DebugError(e.Item.ToString());
        }

        /// <summary>
        /// Notifies the model and switches the camera to the caller's before deciding what to do
        /// with the call. If a different call is already active, the new one is rejected and the
        /// default camera restored; a repeat event with the same CallID is ignored. Otherwise the
        /// call becomes the active one, its events are subscribed and the status is set. With
        /// AutoAnswer on, it is answered at once.
        /// </summary>
        private void softPhone_IncomingCall(object sender, VoIPEventArgs<IPhoneCall> e)
        {
            try
            {
                IPhoneCall incomingCall = e.Item;
                if (incomingCall != null)
                {
                    //send Message IncomingCall from "CalledUser" ...
                    SendCommandPacketToComponent(DoorPhoneKitCommandType.LocalIncomingEstablishedShowVideo, $"{incomingCall.From.DisplayName} {"is calling ... "} ");
                    ChangeIpVideo(incomingCall);
                }
                if (call != null)
                {
                    if (call.CallID != incomingCall.CallID)
                    {
                        incomingCall.Reject();
                        ChangeIpVideo(null);
                    }
                }
                else
                {
                    this.call = incomingCall;
                    SubscribeToCallEvents(this.call);

                    StatusText = $"Incoming call from {e.Item.DialInfo.UserName}";
                    SendCommandPacketToComponent(DoorPhoneKitCommandType.SetStatus, StatusText);
                    if (AutoAnswer)
                    {
                        CallOrAccept();
                    }

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// With null, restores the default camera: from the settings manager on a client, or from
        /// the default container in the editor, in each case only when the URL differs from the
        /// current one. If the resulting URL is blank, both video areas are hidden. With a call,
        /// switches to the camera configured for the caller; if the caller has no entry or no
        /// CameraIP, the current camera is kept.
        /// </summary>
        private void ChangeIpVideo(IPhoneCall IncomingCall)
        {
            try
            {
                if (IncomingCall == null)
                {
                    try
                    {
                        //If IpCamSettings will changed, trigger event and change Properties DpIpCamUrl...
                        if (AppFunctions.IsClient())
                        {
                            if (!DpSettingsManager.GetIpCamUrl().Equals(DpIpCamUrl))
                            {
                                this.DpIpCamUrl = DpSettingsManager.GetIpCamUrl();
                                this.DpIpCamUsername = DpSettingsManager.GetIpCamUsername();
                                this.DpIpCamPassword = DpSettingsManager.GetIpCamPassword();
                                this.DpIpCamFramesPerSecond = 0;
                                SetCameraSettings(new CameraSetting() { changedProperty = ChangedPropertyEnum.All, Url = DpIpCamUrl, Username = DpIpCamUsername, Password = DpIpCamPassword, FramesPerSecond = DpIpCamFramesPerSecond });
                            }
                        }
                        else if (AppFunctions.IsEditor())
                        {
                            //If IpCamSettings will changed, trigger event and change Properties DpIpCamUrl...
                            if (!this.DpDefaultSettingsContainer.IPCamSettings.DpIPCameraUrl.Equals(DpIpCamUrl))
                            {
                                this.DpIpCamUrl = this.DpDefaultSettingsContainer.IPCamSettings.DpIPCameraUrl;
                                this.DpIpCamUsername = this.DpDefaultSettingsContainer.IPCamSettings.DpIPCameraUsername;
                                this.DpIpCamPassword = this.DpDefaultSettingsContainer.IPCamSettings.DpIPCameraPassword;
                                this.DpIpCamFramesPerSecond = 0;
                                SetCameraSettings(new CameraSetting() { changedProperty = ChangedPropertyEnum.All, Url = DpIpCamUrl, Username = DpIpCamUsername, Password = DpIpCamPassword, FramesPerSecond = DpIpCamFramesPerSecond });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error(ex.ToString());
                    }
                    finally
                    {
                        if (string.IsNullOrEmpty(DpIpCamUrl.Trim()))
                        {
                            SimpleTrace.Info("ChangeIpVideo - IncomingCall == Null - DpIpCamUrl length: " + DpIpCamUrl.Length);
                            this.HideAllVideos();
                        }
                    }
                }
                else
                {
                    // Matched by Number against the remote user name; with duplicate numbers, the
                    // first entry wins.
                    var doorPhoneProperties = DpPropertiesList.FirstOrDefault(x => x.Number == IncomingCall.OtherParty.UserName);
                    if (doorPhoneProperties != null)
                    {
                        if (!string.IsNullOrEmpty(doorPhoneProperties.CameraIP))
                        {
                            this.DpIpCamUrl = doorPhoneProperties.CameraIP;
                            this.DpIpCamUsername = string.IsNullOrEmpty(doorPhoneProperties.CameraUserName) ? string.Empty : doorPhoneProperties.CameraUserName;
                            this.DpIpCamPassword = string.IsNullOrEmpty(doorPhoneProperties.CameraPassword) ? string.Empty : doorPhoneProperties.CameraPassword;
                            this.DpIpCamFramesPerSecond = 0;
                            SetCameraSettings(new CameraSetting() { changedProperty = ChangedPropertyEnum.All, Url = DpIpCamUrl, Username = DpIpCamUsername, Password = DpIpCamPassword, FramesPerSecond = DpIpCamFramesPerSecond });
                            ShowIpVideo();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// HideIpVideo returns early for audio-only calls, but the SIP video is still hidden here.
        /// </summary>
        private void HideAllVideos()
        {
            this.HideIpVideo();
            SipVideoVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// Adds the handlers without removing earlier ones, so it must run once per call object.
        /// DisposeCall removes them when the call ends.
        /// </summary>
        private void SubscribeToCallEvents(IPhoneCall call)
        {
            if (call == null)
            {
                return;
            }

            call.CallStateChanged += call_CallStateChanged;
            call.DtmfReceived += call_DtmfReceived;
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
        /// Plays the tone locally only when DtmfPlaySound is on; call_DtmfReceived stops it.
        /// </summary>
        private void call_DtmfStarted(object sender, VoIPEventArgs<DtmfInfo> e)
        {
            int signal = e.Item.Signal.Signal;
            if (DtmfPlaySound)
            {
                doorPhoneMediaHandler.StartDtmf(signal);
            }
        }

        /// <summary>
        /// Stops the local tone for the digit and reports the digit in the status, both to the view
        /// and to the model.
        /// </summary>
        private void call_DtmfReceived(object sender, VoIPEventArgs<DtmfInfo> e)
        {
            DtmfSignal signal = e.Item.Signal;
            this.doorPhoneMediaHandler.StopDtmf(signal.Signal);
            StatusText = $"DTMF signal received: {signal.Signal} ";
            this.SendCommandPacketToComponent(DoorPhoneKitCommandType.SetStatus, StatusText);
        }

        /// <summary>
        /// Detaches audio and video and reports the error. Only CallError.InternalError also ends
        /// the call.
        /// </summary>
        private void call_CallErrorOccured(object sender, VoIPEventArgs<CallError> e)
        {
            try
            {
                IPhoneCall call = sender as IPhoneCall;
                if (sender == null)
                {
                    return;
                }

                this.doorPhoneMediaHandler.DetachAudio();
                this.doorPhoneMediaHandler.DetachVideo();
                StatusText = e.Item.ToString();
                if (e.Item == CallError.InternalError)
                {
                    HangUpOrReject();
                }
                this.SendCommandPacketToComponent(DoorPhoneKitCommandType.SetStatus, StatusText);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Reports every state, and stops both ringback and ringtone first so each state starts
        /// silent. Ringing starts the auto-hang-up timer when enabled, plays the ring tone for
        /// incoming and outgoing calls alike, and records the direction in bIncomingCall. Answered
        /// stops the timer, attaches media and starts the video delay timer. Rejected and every
        /// ended state finish through HangUpOrReject, which clears the active call. The ended
        /// branch also detaches media, shows the camera again and unsubscribes the call's events.
        /// </summary>
        private void call_CallStateChanged(object sender, VoIPEventArgs<CallState> e)
        {
            IPhoneCall pc = sender as IPhoneCall;
            if (pc == null)
            {
                return;
            }

            CallState callState = e.Item;
            StatusText = e.Item.ToString();
            this.SendCommandPacketToComponent(DoorPhoneKitCommandType.SetStatus, StatusText);
            CheckStopRingback();
            CheckStopRingtone();
            if (CallStateHelper.IsRinging(callState))
            {
                _bIsRinging = true;
                if (AutoHangUp)
                    AutoHangUpTimer.Start();
                if (pc.IsIncoming)
                {
                    if (RingToneOn)
                        this.doorPhoneMediaHandler.StartRingtone();
                    this.bIncomingCall = true;
                }
                else
                {
                    if (RingToneOn)
                        this.doorPhoneMediaHandler.StartRingtone();
                    this.bIncomingCall = false;
                }
                return;
            }
            else if (callState == CallState.Answered)
            {
                _bIsRinging = false;
                AutoHangUpTimer.Stop();
                if (bIncomingCall)
                {
                    // For an incoming call, the model gets the same command it received when the
                    // call arrived, this time with empty text.
                    this.SendCommandPacketToComponent(DoorPhoneKitCommandType.LocalIncomingEstablishedShowVideo, string.Empty);
                }
                this.bIncomingCall = false;
                this.doorPhoneMediaHandler.AttachAudio(pc);
                this.doorPhoneMediaHandler.AttachVideo(pc);
                // Enabling a one-shot timer restarts it, so the swap to SIP video happens one full
                // delay after each answer.
                _VoipVideoStreamDelayTimer.Enabled = true;
                return;
            }
            else if (callState == CallState.Rejected)
            {
                if (bIncomingCall)
                {
                    this.SendCommandPacketToComponent(DoorPhoneKitCommandType.LocalIncomingEstablishedShowVideo, string.Empty);
                }
                bIncomingCall = false;
                HangUpOrReject();
            }
            else if (CallStateHelper.IsCallEnded(callState))
            {
                if (bIncomingCall)
                {
                    this.SendCommandPacketToComponent(DoorPhoneKitCommandType.LocalIncomingEstablishedShowVideo, string.Empty);
                }
                this.bIncomingCall = false;
                this.doorPhoneMediaHandler.DetachAudio();
                this.doorPhoneMediaHandler.DetachVideo();
                ShowIpVideo();
                DisposeCall(pc);
                HangUpOrReject();
            }
        }

        private void _VoipVideoStreamDelayTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            HideIpVideo();
        }

        /// <summary>
        /// True while the current ringing call is incoming. It decides whether the empty
        /// LocalIncomingEstablishedShowVideo command is sent when that call is answered, rejected
        /// or ended.
        /// </summary>
        bool bIncomingCall;
        /// <summary>
        /// Only removes the event handlers subscribed for this call.
        /// </summary>
        private void DisposeCall(IPhoneCall call)
        {
            UnsubscribeFromCallEvents(call);
        }

        private void CheckStopRingback()
        {
            doorPhoneMediaHandler.StopRingback();
        }

        private void CheckStopRingtone()
        {
            doorPhoneMediaHandler.StopRingtone();
        }

        /// <summary>
        /// For each configured entry, every softphone audio codec with the same name is enabled if
        /// IsChecked and disabled otherwise. Codecs absent from AudioCodecs keep their current
        /// state. A null AudioCodecs throws inside the try and is logged.
        /// </summary>
        private void SetAudioCodecs()
        {
            if (softPhone == null)
            {
                return;
            }
            try
            {
                var allCodecs = GetAllAvailableAudioCodecs();

                // audio codecs
                foreach (var audioCodec in AudioCodecs)
                {
                    if (audioCodec.IsChecked)
                    {
                        foreach (var codecInfo in allCodecs)
                        {
                            if (codecInfo.CodecName == audioCodec.Name)
                            {
                                softPhone.EnableCodec(codecInfo.PayloadType);
                            }
                        }
                    }
                    else
                    {
                        foreach (var codecInfo in allCodecs)
                        {
                            if (codecInfo.CodecName == audioCodec.Name)
                            {
                                softPhone.DisableCodec(codecInfo.PayloadType);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same matching as SetAudioCodecs, for video codecs, with IsSelected deciding enable or
        /// disable.
        /// </summary>
        private void SetVideoCodecs()
        {
            if (softPhone == null)
            {
                return;
            }

            try
            {
                var allCodecs = GetAllAvailableVideoCodecs();
                // video codecs
                foreach (var videoCodec in VideoCodecs)
                {
                    if (videoCodec.IsSelected)
                    {
                        foreach (var codecInfo in allCodecs)
                        {
                            if (codecInfo.CodecName == videoCodec.Name)
                            {
                                softPhone.EnableCodec(codecInfo.PayloadType);
                            }
                        }
                    }
                    else
                    {
                        foreach (var codecInfo in allCodecs)
                        {
                            if (codecInfo.CodecName == videoCodec.Name)
                            {
                                softPhone.DisableCodec(codecInfo.PayloadType);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        // Gets all of the Audio codec from softphone object
        private IEnumerable<CodecInfo> GetAllAvailableAudioCodecs()
        {
            // Lazy query, re-evaluated for each configured codec in the loops above.
            return softPhone.Codecs.Where(c => c.MediaType == CodecMediaType.Audio);
        }
        // Gets all of the video codec from softphone object
        private IEnumerable<CodecInfo> GetAllAvailableVideoCodecs()
        {
            return softPhone.Codecs.Where(c => c.MediaType == CodecMediaType.Video);
        }
        #endregion - END SoftPhone


        public void StartDtmfSignal(int signal)
        {
            StartDtmfSignal((DtmfNamedEvents)signal);
        }
        /// <summary>
        /// The local tone plays even without a call. The signal reaches the far end only when a
        /// call exists, and uses the runtime signaling mode.
        /// </summary>
        public void StartDtmfSignal(DtmfNamedEvents signal)
        {
            try
            {
                if (this.DtmfPlaySound)
                {
                    this.doorPhoneMediaHandler.StartDtmf(signal);
                }
                if (this.call == null)
                {
                    return;
                }
                this.call.StartDTMFSignal(signal, this.DtmfSignalingMode);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void StopDtmfSignal(int signal)
        {
            StopDtmfSignal((DtmfNamedEvents)signal);
            this.doorPhoneMediaHandler.StopDtmf(signal);
        }

        /// <summary>
        /// Stops the local tone first, then ends the signal on the call if there is one.
        /// </summary>
        internal void StopDtmfSignal(DtmfNamedEvents signal)
        {
            try
            {
                this.doorPhoneMediaHandler.StopDtmf(signal);
                if (this.call == null)
                {
                    return;
                }
                this.call.StopDTMFSignal(signal);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The extension check is case-sensitive and needs no dot: "bell.mp3" goes to MP3 playback,
        /// while "bell.MP3" or any other ending is ignored.
        /// </summary>
        private void PlayAudio(string file)
        {
            if (string.IsNullOrEmpty(file))
            {
                return;
            }
            if (file.EndsWith("mp3"))
            {
                PlayMp3(file);
            }
            else if (file.EndsWith("wav"))
            {
                PlayWav(file);
            }
        }

        /// <summary>
        /// Each call builds a new sender and connector and attaches the sender to the current call,
        /// so the file is streamed into the call.
        /// </summary>
        private void PlayMp3(string mp3)
        {
            try
            {
                if (string.IsNullOrEmpty(mp3))
                {
                    return;
                }
                if (mp3Player != null)
                {
                    connector?.Disconnect(mp3Player as AudioHandler, mediaSender as AudioHandler);
                    (mp3Player as VoIPMediaHandler).Dispose();
                    mp3Player = null;
                }

                mp3Player = new MP3StreamPlayback(mp3);
                mediaSender = new PhoneCallAudioSender();
                connector = new MediaConnector() as MediaConnector;
                connector.Connect(mp3Player as AudioHandler, mediaSender as AudioHandler);
                mediaSender.AttachToCall(call);
                mp3Player.StartStreaming();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Builds a fresh sender and connector as PlayMp3 does, but keeps the wave player only in a
        /// local variable.
        /// </summary>
        private void PlayWav(string file)
        {
            try
            {
                if (string.IsNullOrEmpty(file))
                {
                    return;
                }

                WaveStreamPlayback wav = new WaveStreamPlayback(file, false, true);
                mediaSender = new PhoneCallAudioSender();
                connector = new MediaConnector() as MediaConnector;
                connector.Connect(wav as AudioHandler, mediaSender as AudioHandler);
                mediaSender.AttachToCall(call);
                wav.StartStreaming();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #region Widget Buttons

        /// <summary>
        /// Dials the given number as audio-only or audio-video, according to AudioCallOnly.
        /// Handlers are attached before Start so they see the first state changes. An empty number
        /// does nothing.
        /// </summary>
        private void Call(string Number)
        {
            try
            {
                if (string.IsNullOrEmpty(Number))
                {
                    return;
                }
                CallType lenCallType = AudioCallOnly ? CallType.AudioOnly : CallType.AudioVideo;
                call = softPhone.CreateCallObject(phoneLine, Number, lenCallType);

                SubscribeToCallEvents(call);

                call.Start();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Accept Call Button
        /// </summary>
        private void Accept()
        {
            // Acts only on an incoming call. With AudioCallOnly, the call is switched to audio
            // only before it is accepted.
            try
            {
                if (call != null && call.IsIncoming)
                {
                    if (AudioCallOnly)
                        call.ModifyCallType(Ozeki.VoIP.Media.CallType.AudioOnly);

                    call.Accept();
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// For an incoming call, accepts it and, unless the call is audio-only, switches at once
        /// from the camera to the SIP video. Otherwise dials DoorPhoneNumber with the call type
        /// chosen by AudioCallOnly; an empty number does nothing. Errors show in StatusText.
        /// </summary>
        private void CallOrAccept()
        {
            try
            {
                if (call != null && call.IsIncoming)
                {
                    call.Accept();
                    if (!AudioCallOnly)
                    {
                        this.HideIpVideo();
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(DoorPhoneNumber))
                    {
                        return;
                    }

                    CallType callType = AudioCallOnly ? CallType.AudioOnly : CallType.AudioVideo;
                    call = softPhone.CreateCallObject(phoneLine, DoorPhoneNumber, callType);

                    SubscribeToCallEvents(call);

                    call.Start();
                }
            }
            catch (Exception ex)
            {
                StatusText = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Hang Up Button
        /// </summary>
        private void HangUpOrReject()
        {
            // Stops the auto-hang-up timer first. A ringing incoming call is rejected; any other
            // call is hung up and, unless audio-only, the default camera is restored. The active
            // call is cleared in both cases, and errors are reported to both the view and the
            // model.
            try
            {
                _bIsRinging = false;
                AutoHangUpTimer.Stop();
                if (call != null)
                {
                    if (call.IsIncoming && CallStateHelper.IsRinging(call.CallState))
                    {
                        call.Reject();
                    }
                    else
                    {
                        call.HangUp();
                        if (!AudioCallOnly)
                        {
                            ChangeIpVideo(null);
                        }
                    }
                    call = null;
                }
            }
            catch (Exception ex)
            {
                StatusText = ex.ToString();
                SendCommandPacketToComponent(DoorPhoneKitCommandType.SetStatus, StatusText);
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion - END Widget Buttons

        #region DTMF
        /// <summary>
        /// Tone length and gap in milliseconds used by the sequence threads. One key takes 85 + 25
        /// = 110 ms plus call overhead, so one pass of "12#" takes at least 330 ms.
        /// </summary>
        private int DTMFDuration = 85;
        private int DTMFPause = 25;

        /// <summary>
        /// A non-empty KeyOpen wins; an empty one falls back to DTMFKeyOpen, and if both are empty
        /// nothing is sent. The flag is set before the thread starts, so the loop does not end
        /// after its first pass. The thread is a foreground thread, so it keeps the process alive
        /// until the flag is cleared.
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
                {
                    tmpKey = DTMFKeyOpen;
                }
                else
                {
                    tmpKey = KeyOpen;
                }
                bOpenDoorSignalSending = true;
                var openDoorThread = new Thread(new ThreadStart(() => { this.SendOpenDoorThread(tmpKey); }));
                openDoorThread.Start();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Maps digits, '*', '#' and uppercase A to D to their named events. Lowercase letters, the
        /// punctuation cases listed and any other character return Zero, so they are sent as the
        /// digit 0.
        /// </summary>
        private DtmfNamedEvents GetDtmfNamedEvent(char Sequence)
        {
            DtmfNamedEvents result = DtmfNamedEvents.Zero;
            switch (Sequence)
            {
                case '0':
                    result = DtmfNamedEvents.Zero;
                    break;
                case '1':
                    result = DtmfNamedEvents.One;
                    break;
                case '2':
                    result = DtmfNamedEvents.Two;
                    break;
                case '3':
                    result = DtmfNamedEvents.Three;
                    break;
                case '4':
                    result = DtmfNamedEvents.Four;
                    break;
                case '5':
                    result = DtmfNamedEvents.Five;
                    break;
                case '6':
                    result = DtmfNamedEvents.Six;
                    break;
                case '7':
                    result = DtmfNamedEvents.Seven;
                    break;
                case '8':
                    result = DtmfNamedEvents.Eight;
                    break;
                case '9':
                    result = DtmfNamedEvents.Nine;
                    break;
                case '*':
                    result = DtmfNamedEvents.Star;
                    break;
                case '#':
                    result = DtmfNamedEvents.Hash;
                    break;
                case 'A':
                    result = DtmfNamedEvents.A;
                    break;
                case 'B':
                    result = DtmfNamedEvents.B;
                    break;
                case 'C':
                    result = DtmfNamedEvents.C;
                    break;
                case 'D':
                    result = DtmfNamedEvents.D;
                    break;
                case '$':
                    break;
                case '%':
                    break;
                case '&':
                    break;
                case '\'':
                    break;
                case '(':
                    break;
                case ')':
                    break;
                case '+':
                    break;
                case ',':
                    break;
                case '-':
                    break;
                case '.':
                    break;
                case '/':
                    break;
            }
            return result;
        }

        private void StopOpenDoorDtmfSignalSequence()
        {
            bOpenDoorSignalSending = false;
        }

        /// <summary>
        /// Shared by both sequence threads, so only one sequence sends at a time. A light sequence
        /// started during a door-open sequence waits until that loop ends.
        /// </summary>
        object _lock = new object();
        /// <summary>
        /// The do-while sends at least one full pass of the key, even if Stop came first. The flag
        /// is checked only after each complete pass.
        /// </summary>
        private void SendOpenDoorThread(string Signal)
        {
            lock (_lock)
            {
                char[] charArray = Signal.ToCharArray();

                do
                {
                    for (int i = 0; i < charArray.Length; i++)
                    {
                        StartDtmfSignal(GetDtmfNamedEvent(charArray[i]));
                        Thread.Sleep(this.DTMFDuration);
                        StopDtmfSignal(GetDtmfNamedEvent(charArray[i]));
                        Thread.Sleep(this.DTMFPause);
                    }
                } while (bOpenDoorSignalSending);
            }
        }
        /// <summary>
        /// Same loop as SendOpenDoorThread, controlled by bLightSignalSending.
        /// </summary>
        private void SendLightKeyThread(string Signal)
        {
            lock (_lock)
            {
                char[] charArray = Signal.ToCharArray();
                do
                {
                    for (int i = 0; i < charArray.Length; i++)
                    {
                        StartDtmfSignal(GetDtmfNamedEvent(charArray[i]));
                        Thread.Sleep(this.DTMFDuration);
                        StopDtmfSignal(GetDtmfNamedEvent(charArray[i]));
                        Thread.Sleep(this.DTMFPause);
                    }
                } while (bLightSignalSending);
            }
        }
        /// <summary>
        /// Same selection rules as the door-open sequence, with DTMFKeyLight as the fallback.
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
                {
                    tmpKey = DTMFKeyLight;
                }
                else
                {
                    tmpKey = KeyLight;
                }
                bLightSignalSending = true;
                var lightSwitchThread = new Thread(new ThreadStart(() => { this.SendLightKeyThread(tmpKey); }));
                lightSwitchThread.Start();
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

        #endregion - END DTMF
        /// <summary>
        /// Pauses the camera, detaches the line handler and disposes the media handler. Then, under
        /// a lock on the softphone, it unregisters, waits five seconds, closes the softphone and
        /// disposes the line. Any exception skips the remaining steps and is logged. The finally
        /// still saves the configuration file when a settings manager exists.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            try
            {
                Pause = true;
                this.phoneLine.PhoneLineStateChanged -= phoneLine_PhoneLineStateChanged;
                this.doorPhoneMediaHandler.Dispose();
                lock (softPhone)
                {
                    softPhone.UnregisterPhoneLine(phoneLine);
                    Thread.Sleep(5000);
                    softPhone.Close();

                    softPhone.IncomingCall -= softPhone_IncomingCall;
                    if (phoneLine != null)
                    {
                        phoneLine.Dispose();
                    }
                    phoneLine = null;
                    _VoipVideoStreamDelayTimer.Elapsed -= _VoipVideoStreamDelayTimer_Elapsed;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                if (DpSettingsManager != null) DpSettingsManager.SaveConfigValuesToFile();
            }
        }

        public void Append(LogEvent logEvent)
        {

        }

        /// <summary>
        /// Builds a container in the same shape that HandleApplySettingsCommand reads, so applying
        /// the result reproduces the current settings. The codec lists and DpPropertiesList are
        /// assigned rather than rebuilt, and KeepAliveMode is converted by numeric cast.
        /// </summary>
        public VoipConfigurationContainer GetCurrentVoipSettings()
        {
            VoipConfigurationContainer current = new VoipConfigurationContainer();

            current.RingToneBackFilePath = RingToneBackFilePath;
            current.RingToneFilePath = RingToneFilePath;
            current.RingToneOn = RingToneOn;

            current.SIPAccount = new SydefenSIPAccount()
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

            current.DPSettings = new DoorPhoneSettings()
            {
                DoorPhoneNumber = DoorPhoneNumber,
                KeyDtmfSignal = DTMFKeyOpen,
                LightDtmfSignal = DTMFKeyLight
            };

            current.VoiceQualitySettings = new VoiceQuality()
            {
                NoiseReductionLevel = NoiseRedLevel,
                AutoGainControl = AutoGainCtrl,
                MaxGain = MaxGain,
                EchoCancellation = EchoCancellation,
                EchoDelay = EchoDelay
            };

            current.VideoCodecSettings = VideoCodecs;
            current.AudioCodecSettings = AudioCodecs;
            current.PhoneLineSetting = new PhoneLineSettings()
            {
                AutoAnswer = AutoAnswer,
                KeepAliveMode = (EibKeepAliveMode)AliveMode,
                KeepAliveInterval = KeepAliveInterval
            };

            current.IPCamSettings = new DpIPCameraSettings()
            {
                DpIPCameraUrl = DpIpCamUrl,
                DpIPCameraFramesPerSecond = DpIpCamFramesPerSecond,
                DpIPCameraUsername = DpIpCamUsername,
                DpIPCameraPassword = DpIpCamPassword
            };

            current.NetworkSetting = new NetworkSettings()
            {
                AutoDetectNat = AutoDetectNat,
                LocalIP = LocalIP,
                SRTPMode = SrtpMode,
                TransportType = TransportType
            };

            current.DpPropertiesList = DpPropertiesList;
            current.AudioCallOnly = AudioCallOnly;
            return current;
        }


        #region SettingsManager

        /// <summary>
        /// Loads every field from the settings manager. The current codec lists are cleared before
        /// the stored ones replace them. Pause is only ever set to true here, never back to false.
        /// The door-phone list is replaced only when the stored list has entries, so an empty
        /// stored list keeps the one from the editor container.
        /// </summary>
        private void ReadSettingsFromConfig()
        {
            try
            {
                this.RegistrationRequired = this.DpSettingsManager.GetRegisterRequired();
                this.DisplayName = this.DpSettingsManager.GetDisplayName();
                this.UserName = this.DpSettingsManager.GetUserName();
                this.RegisterName = this.DpSettingsManager.GetRegisterName();
                this.RegisterPassword = this.DpSettingsManager.GetPassword();
                this.Proxy = this.DpSettingsManager.GetProxy();
                this.DomainServerHost = this.DpSettingsManager.GetDomain();
                this.Port = this.DpSettingsManager.GetDomainPort();
                this.DoorPhoneNumber = this.DpSettingsManager.GetDoorPhoneNumber();
                this.DTMFKeyLight = this.DpSettingsManager.GetDtmfLight();
                this.DTMFKeyOpen = this.DpSettingsManager.GetDtmfKey();
                this.AutoGainCtrl = this.DpSettingsManager.GetAutoGainCtrl();
                this.NoiseRedLevel = this.DpSettingsManager.GetNoiseRedLevel();
                this.EchoCancellation = this.DpSettingsManager.GetEchoCancellation();
                this.EchoDelay = this.DpSettingsManager.GetEchoDelay();
                this.MaxGain = this.DpSettingsManager.GetMaxGain();
                this.VideoCodecs.Clear();
                this.AudioCodecs.Clear();
                this.VideoCodecs = this.DpSettingsManager.GetVideoCodecs();
                if (this.VideoCodecs != null)
                {
                    this.VideoCodecs.VideoQuality = this.DpSettingsManager.GetVideoQuality();
                }
                this.AudioCodecs = this.DpSettingsManager.GetAudioCodecs();
                this.KeepAliveInterval = this.DpSettingsManager.GetAliveInterval();
                this.AutoAnswer = this.DpSettingsManager.GetAutoAnswerSetting();
                this.AliveMode = (KeepAliveMode)this.DpSettingsManager.GetKeepAliveMode();
                this.RingToneBackFilePath = this.DpSettingsManager.GetRingToneBackFile();
                this.RingToneFilePath = this.DpSettingsManager.GetRingToneFile();
                this.RingToneOn = this.DpSettingsManager.GetRingToneOn();
                this.AudioCallOnly = this.DpSettingsManager.GetAudioCallOnly();
                this.DpIpCamUrl = this.DpSettingsManager.GetIpCamUrl();
                this.DpIpCamFramesPerSecond = 0;
                this.DpIpCamUsername = this.DpSettingsManager.GetIpCamUsername();
                this.DpIpCamPassword = this.DpSettingsManager.GetIpCamPassword();
                if (string.IsNullOrEmpty(DpIpCamUrl) || !(Uri.TryCreate(this.DpIpCamUrl, UriKind.RelativeOrAbsolute, out Uri uriParsed)))
                {
                    this.Pause = true;
                }
                SetCameraSettings(new CameraSetting() { changedProperty = ChangedPropertyEnum.All, Url = DpIpCamUrl, Username = DpIpCamUsername, Password = DpIpCamPassword, FramesPerSecond = DpIpCamFramesPerSecond });
                this.LocalIP = this.DpSettingsManager.GetLocalIP();
                this.TransportType = this.DpSettingsManager.GetTransportType();
                this.SrtpMode = this.DpSettingsManager.GetSrtpMode();
                this.AutoDetectNat = this.DpSettingsManager.GetAutoDetectNat();
                DoorPhonePropertiesList lstDpProperties = this.DpSettingsManager.GetDoorPhonePropertiesList();
                if (lstDpProperties.Count > 0)
                {
                    this.DpPropertiesList = this.DpSettingsManager.GetDoorPhonePropertiesList();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Dp default configuration read from component editor
        /// </summary>
        public VoipConfigurationContainer DpDefaultSettingsContainer
        {
            // Stored editor container. TriggerDpDefaultSettingsContainer sets it; AfterLoad,
            // InitStaticProperties and the editor branch of ChangeIpVideo read it.
            get { return (VoipConfigurationContainer)GetValue(nameof(DpDefaultSettingsContainer)); }
            set { SetValue(nameof(DpDefaultSettingsContainer), value); }
        }

        /// <summary>
        /// SettingsManager from Utils Library
        /// Initialise with DefaultSettingsContainer and Solution directory
        /// </summary>
        private void InitDoorPhoneSettingsManager()
        {
            // Only a client gets a manager, keyed by the solution ID and this component's ID. The
            // editor defaults are handed over before Initialize runs.
            if (!AppFunctions.IsClient()) { return; }
            this.DpSettingsManager = new DoorPhoneComponentSettingsManager(ComponentModelFacade.Singleton.GetSolutionID(), this.ID);
            this.DpSettingsManager.SetDefaultValuesFromEditorConfig(this.DpDefaultSettingsContainer);
            this.DpSettingsManager.Initialize();
        }

        /// <summary>
        /// Without a config file, the fields keep what AfterLoad applied from the editor container.
        /// </summary>
        private void GetDoorPhoneSettingsFromConfig()
        {
            if (!AppFunctions.IsClient()) { return; }
            if (System.IO.File.Exists(this.DpSettingsManager.ConfigFile))
            {
                ReadSettingsFromConfig();
            }
        }

        /// <summary>
        /// Null outside a client and before TurnOn; StoreCurrentVoipConfig and Dispose check for
        /// this.
        /// </summary>
        private DoorPhoneComponentSettingsManager DpSettingsManager;

        private Visibility _ShowStatusText = Visibility.Visible;

        #endregion - END SettingsManager

        /// <summary>
        /// Raised by ShowSettingsDialog, on a client only.
        /// </summary>
        public event ShowSettingsDialogDelegate OnShowSettingsDialog;
        #region BindableProperty

        private Visibility _LocalVideoVisibility = Visibility.Hidden;
        public Visibility LocalVideoVisibility { get => _LocalVideoVisibility; set { _LocalVideoVisibility = value; OnPropertyChanged(nameof(LocalVideoVisibility)); } }
        private Visibility _ShowIpCamVideo = Visibility.Hidden;
        public Visibility ShowIpCamVideo { get => _ShowIpCamVideo; private set { _ShowIpCamVideo = value; OnPropertyChanged(nameof(ShowIpCamVideo)); } }
        private Visibility _SipVideoVisibility = Visibility.Hidden;
        public Visibility SipVideoVisibility { get => _SipVideoVisibility; private set { _SipVideoVisibility = value; OnPropertyChanged("SIPVideoVisibility"); } }
        public Visibility ShowStatusText { get => _ShowStatusText; set { _ShowStatusText = value; OnPropertyChanged(nameof(ShowStatusText)); } }
        #endregion - END BindableProperty

        /// <summary>
        /// Video delay in milliseconds used in the editor; a client reads its own value from the
        /// client configuration.
        /// </summary>
        public int SipVideoStreamDelay = 1000;
        /// <summary>
        /// Starts the local camera preview through the media handler and makes it visible;
        /// StopLocalVideo collapses it.
        /// </summary>
        private void StartLocalVideo()
        {
            this._doorPhoneMediaHandler.StartLocalVideo();
            LocalVideoVisibility = Visibility.Visible;
        }

        private void StopLocalVideo()
        {
            this._doorPhoneMediaHandler.StopLocalVideo();
            LocalVideoVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Unpauses the camera and shows it in place of the SIP video. Used at TurnOn, after a call
        /// ends, and by the ShowIpVideo command.
        /// </summary>
        private void ShowIpVideo()
        {
            Pause = false;
            OnPropertyChanged(nameof(Pause));
            ShowIpCamVideo = Visibility.Visible;
            SipVideoVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// Does nothing for audio-only calls, so the camera stays visible during them. Otherwise it
        /// pauses the camera and shows the SIP video.
        /// </summary>
        private void HideIpVideo()
        {
            if (AudioCallOnly)
            {
                return;
            }
            Pause = true;
            OnPropertyChanged(nameof(Pause));
            ShowIpCamVideo = Visibility.Hidden;
            SipVideoVisibility = Visibility.Visible;
        }

        public void HideSettings()
        {

        }

        CameraSetting _Setting = new CameraSetting();
        public CameraSetting Setting { get => _Setting; set { _Setting = value; } }

        /// <summary>
        /// Copies the URL, credentials and frame rate into Setting. The argument's changedProperty
        /// is not copied; All is always used.
        /// </summary>
        private void SetCameraSettings(CameraSetting setting)
        {
            Setting.Url = setting.Url;
            Setting.Password = setting.Password;
            Setting.Username = setting.Username;
            Setting.FramesPerSecond = setting.FramesPerSecond;
            Setting.changedProperty = ChangedPropertyEnum.All;
            SetSettings(ChangedPropertyEnum.All);
        }
        /// <summary>
        /// Replaces Setting with a clone before raising the change, so binding targets receive a
        /// new object on each update.
        /// </summary>
        private void SetSettings(ChangedPropertyEnum changedProperty = ChangedPropertyEnum.All)
        {
            Setting.changedProperty = changedProperty;
            Setting = Setting.Clone() as CameraSetting;
            OnPropertyChanged(nameof(Setting));
        }
    }
}
