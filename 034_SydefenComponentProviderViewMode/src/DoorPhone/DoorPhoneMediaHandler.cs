/*
 * Builds and owns the local audio and video pipeline for a door-phone call using Ozeki media
 * handlers. Init stores the two tone paths and wires an outgoing audio path (microphone through an
 * echo enhancer and a mixer to the call sender), an incoming path (call receiver, ring players and
 * DTMF player mixed into the speaker) and a video path (webcam to a local preview and the call
 * sender, call receiver to a remote preview). It then starts the microphone and speaker. Two
 * MediaConnector instances created in the constructor hold every connection. The call-facing
 * handlers are grouped into collections that AttachAudio and AttachVideo bind to an IPhoneCall and
 * that Detach releases, while Dispose tears down the devices, players and connectors.
 */
using Ozeki.Media;
using Ozeki.Media.MediaHandlers;
using Ozeki.Media.MediaHandlers.Facade;
using Ozeki.Media.MediaHandlers.Video;
using System.Windows.Media.Imaging;
using Sydefen.Definitions;
using Sydefen.Utils.VoIP;
using Ozeki.VoIP;
using System;
using System.Collections.Generic;
using Sydefen.Utils.WpfUtils;

namespace Sydefen.ComponentProvider.ViewModelVisible.DoorPhone
{
    /// <summary>
    /// Derives from BindableObject so MicrophoneLevel can raise property-change notifications for
    /// WPF bindings. Call order is the constructor, then Init, then the attach and start methods,
    /// then Dispose.
    /// </summary>
    public class DoorPhoneMediaHandler : BindableObject, IDisposable
    {
        /// <summary>
        /// Set at the start of Init so a second Init call returns at once. It is cleared if Init
        /// fails while subscribing to or starting the devices, and again by Dispose. Only the DTMF
        /// methods check it.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Read by InitAudio, so Init must assign both paths before calling it; an empty value
        /// selects the embedded default tone.
        /// </summary>
        private string _RingtoneFilePath = string.Empty;
        private string _RingtoneBackFilePath = string.Empty;

        /// <summary>
        /// Returns whether the media handler has been initialized or not.
        /// </summary>
        public bool Initialized { get { return _initialized; } }

        #region Private local variables

        bool bStopPlayDtmfSequence = true;

        /// <summary>
        /// Created in the constructor, before Init, because InitAudio and the tone setters make
        /// their connections through it.
        /// </summary>
        MediaConnector audioConnector;
        MediaHandlerCollection audioCollection;

        /// <summary>
        /// Holds the video connections made by InitVideo and is disposed by Dispose.
        /// </summary>
        MediaConnector videoConnector;
        MediaHandlerCollection videoCollection;

        DtmfEventWavePlayer dtmfPlayer;
        /// <summary>
        /// Sums the call's incoming audio, both tone players and DTMF tones into the speaker.
        /// </summary>
        AudioMixerMediaHandler speakerMixer;
        /// <summary>
        /// Sits between the echo enhancer and the call sender in the outgoing path.
        /// </summary>
        AudioMixerMediaHandler outgoingDataMixer;
        PhoneCallAudioSender phoneCallAudioSender;
        PhoneCallAudioReceiver phoneCallAudioReceiver;
        WaveStreamPlayback ringtonePlayer;
        WaveStreamPlayback ringbackPlayer;

        PhoneCallVideoSender phoneCallVideoSender;
        PhoneCallVideoReceiver phoneCallVideoReceiver;
        #endregion

        #region Public properties

        /// <summary>
        /// The microphone instance.
        /// Note: It is null if there is no default microphone device.
        /// </summary>
        public Microphone Microphone { get; private set; }

        /// <summary>
        /// The speaker instance.
        /// Note: It is null if there is no default speaker device.
        /// </summary>
        public Speaker Speaker { get; private set; }

        /// <summary>
        /// The quality enhancer instance.
        /// </summary>
        public AudioQualityEnhancer AudioEnhancer { get; private set; }

        /// <summary>
        /// The webcamera instance.
        /// Note: It is null if there is no default webcamera device.
        /// </summary>
        public WebCamera WebCamera { get; private set; }

        /// <summary>
        /// The image provider for the local video.
        /// Use LocalImageProvider.Control to display the local outgoing video.
        /// </summary>
        public ImageProvider<BitmapSource> LocalImageProvider { get; private set; }

        /// <summary>
        /// The image provider for the remote video.
        /// Use RemoteImageProvider.Control to display the remote incoming video.
        /// </summary>
        public ImageProvider<BitmapSource> RemoteImageProvider { get; private set; }

        /// <summary>
        /// MicrophoneLevel is written only by Microphone_LevelChanged, which also raises a
        /// property-change notification for it.
        /// </summary>
        public float MicrophoneLevel { get; private set; }
        public float SpeakerLevel { get; private set; }

        /// <summary>
        /// The level events carry the new level value; the two Stopped events relay the devices'
        /// Stopped events with this handler as sender.
        /// </summary>
        public event EventHandler<GEventArgs<float>> MicrophoneLevelChanged;
        public event EventHandler<EventArgs> MicrophoneStopped;
        public event EventHandler<GEventArgs<float>> SpeakerLevelChanged;
        public event EventHandler<EventArgs> SpeakerStopped;

        #endregion

        #region Constructor

        public DoorPhoneMediaHandler()
        {
            audioConnector = new MediaConnector();
            videoConnector = new MediaConnector();
        }

        #endregion

        #region init

        /// <summary>
        /// Does nothing when already initialized. A missing microphone or speaker is simply not
        /// subscribed or started. InitAudio and InitVideo catch and log their own exceptions, so
        /// only failures from subscribing or starting the devices reach the catch below and reset
        /// the flag.
        /// </summary>
        public void Init(string RingToneFilePath,string RingToneBackFilePath)
        {
            if (_initialized) return;

            // Set before the setup work so a repeated call cannot build a second pipeline.
            _initialized = true;

            try
            {
                // Stored before InitAudio, which reads them through SetRingTone and
                // SetRingBackTone.
                _RingtoneFilePath = RingToneFilePath;
                _RingtoneBackFilePath =  RingToneBackFilePath;

                InitAudio();
                InitVideo();

                if (Microphone != null)
                {
                    SubscribeToMicrophoneEvents();
                    Microphone.Start();
                }

                if (Speaker != null)
                {
                    SubscribeToSpeakerEvents();
                    Speaker.Start();
                }
            }
            catch (Exception ex)
            {
                _initialized = false;

                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void InitAudio()
        {
            try
            {
                #region init all audio objects

                // Either default device may be null; every connection below that uses one is
                // guarded.
                Microphone = Microphone.GetDefaultDevice();
                Speaker = Speaker.GetDefaultDevice();

                AudioEnhancer = new AudioQualityEnhancer();
                // The speaker is the echo reference, so the enhancer can remove locally played
                // audio from the microphone signal.
                AudioEnhancer.SetEchoSource(Speaker);

                dtmfPlayer = new DtmfEventWavePlayer();
                speakerMixer = new AudioMixerMediaHandler();
                outgoingDataMixer = new AudioMixerMediaHandler();

                // Both tone players must exist before the connections below, which hand them to
                // the connector. If a tone fails to load, the player stays null and its connection
                // below is skipped, so the rest of the wiring still completes.
                SetRingTone(_RingtoneFilePath);
                SetRingBackTone(_RingtoneBackFilePath);

                phoneCallAudioSender = new PhoneCallAudioSender();
                phoneCallAudioReceiver = new PhoneCallAudioReceiver();

                #endregion

                // Outgoing path is microphone to AudioEnhancer to outgoingDataMixer to
                // phoneCallAudioSender; the mixer and sender links are made even without a
                // microphone.
                audioConnector.Connect(AudioEnhancer, outgoingDataMixer);
                audioConnector.Connect(outgoingDataMixer, phoneCallAudioSender);

                if (Microphone != null)
                    audioConnector.Connect(Microphone, AudioEnhancer);

                // Incoming path: the call receiver, ring players and DTMF player all feed
                // speakerMixer, which feeds the speaker when one exists.
                audioConnector.Connect(phoneCallAudioReceiver, speakerMixer);
                if (ringtonePlayer != null)
                    audioConnector.Connect(ringtonePlayer, speakerMixer);
                if (ringbackPlayer != null)
                    audioConnector.Connect(ringbackPlayer, speakerMixer);
                audioConnector.Connect(dtmfPlayer, speakerMixer);

                if (Speaker != null)
                    audioConnector.Connect(speakerMixer, Speaker);

                // Only call-facing handlers go into the collection, so the devices and ring
                // players stay connected but are not attached or detached with it. Keys must be
                // distinct, since Dictionary.Add throws on a duplicate.
                var audioHandlers = new Dictionary<string, VoIPMediaHandler>();
                audioHandlers.Add("AudioEnhancer", AudioEnhancer);
                audioHandlers.Add("DTMFPlayer", dtmfPlayer);
                audioHandlers.Add("OutgoingDataMixer", outgoingDataMixer);
                audioHandlers.Add("SpeakerMixer", speakerMixer);
                audioHandlers.Add("PhoneCallAudioSender", phoneCallAudioSender);
                audioHandlers.Add("PhoneCallAudioReceiver", phoneCallAudioReceiver);

                audioCollection = new MediaHandlerCollection(audioConnector, audioHandlers);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Reads the ringback WAV embedded in this assembly. A missing resource raises an
        /// exception, which SetRingBackToneFallback logs.
        /// </summary>
        private System.IO.Stream LoadRingbackStream()
        {
            var ringbackStream =
                    System.Reflection.Assembly.GetExecutingAssembly()
                    .GetManifestResourceStream("Sydefen.ComponentProvider.ViewModelVisible.DoorPhone.Ringtones.ringback.wav");

            if (ringbackStream == null)
                throw new Exception("Cannot load default ringback.");
            return ringbackStream;
        }

        /// <summary>
        /// Same as LoadRingbackStream, for the embedded ring tone used by SetRingToneFallback.
        /// </summary>
        private System.IO.Stream LoadRingtoneStream()
        {
            var ringtoneStream =
                    System.Reflection.Assembly.GetExecutingAssembly()
                    .GetManifestResourceStream("Sydefen.ComponentProvider.ViewModelVisible.DoorPhone.Ringtones.basic_ring.wav");

            if (ringtoneStream == null)
                throw new Exception("Cannot load default ringtone.");
            return ringtoneStream;
        }

        /// <summary>
        /// Replaces the ring tone with a WAV file. A null or empty path selects the embedded
        /// default. A path that fails CheckRingToneFile is ignored and the current player stays. If
        /// the old player was streaming, the new one starts streaming, so changing the tone while
        /// ringing keeps it audible.
        /// </summary>
        public void SetRingTone(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                SetRingToneFallback();
                return;
            }

            var wasStreaming = false;
            try
            {
                if (CheckRingToneFile(filePath))
                {
                    if(ringtonePlayer != null)
                    {
                        // Captured before disposal, because the state must be read from the old
                        // player before it is released.
                        wasStreaming = ringtonePlayer.IsStreaming;
                        DisposeRingTonePlayer(ringtonePlayer);                       
                    }

                    ringtonePlayer = new WaveStreamPlayback(filePath, true, false);
                    audioConnector.Connect(ringtonePlayer, speakerMixer);

                    if(wasStreaming)
                        ringtonePlayer.StartStreaming();
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.Message);
            }
        }

        /// <summary>
        /// Same rules as SetRingTone, applied to the ringback player and its playing state.
        /// </summary>
        public void SetRingBackTone(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                SetRingBackToneFallback();
                return;
            }

            var wasStreaming = false;
            try
            {
                if (CheckRingToneFile(filePath))
                {
                    if(ringbackPlayer != null)
                    {
                        wasStreaming = ringbackPlayer.IsStreaming;
                        DisposeRingTonePlayer(ringbackPlayer);
                    }
          
                    ringbackPlayer = new WaveStreamPlayback(filePath, true, false);
                    audioConnector.Connect(ringbackPlayer, speakerMixer);

                    if(wasStreaming)
                        ringbackPlayer.StartStreaming();
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.Message);
            }
        }

        /// <summary>
        /// Swaps in the embedded default ring tone. Unlike SetRingTone, it does not carry over the
        /// playing state, so the new player stays silent until StartRingtone.
        /// </summary>
        public void SetRingToneFallback()
        {
            try
            {
                if(ringtonePlayer != null)   
                    DisposeRingTonePlayer(ringtonePlayer);

                ringtonePlayer = new WaveStreamPlayback(LoadRingtoneStream(), true, false);
                audioConnector.Connect(ringtonePlayer, speakerMixer);
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.Message);
            }
        }

        /// <summary>
        /// Embedded-default counterpart for the ringback player; the new player stays silent until
        /// StartRingback.
        /// </summary>
        public void SetRingBackToneFallback()
        {
            try
            {
                if(ringbackPlayer != null)
                    DisposeRingTonePlayer(ringbackPlayer);

                ringbackPlayer = new WaveStreamPlayback(LoadRingbackStream(), true, false);
                audioConnector.Connect(ringbackPlayer, speakerMixer);
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.Message);
            }
        }

        /// <summary>
        /// Accepts only an existing file whose extension is .wav in any letter case. For "door.WAV"
        /// the lowered extension ".wav" matches, while "door.mp3" or a path with no extension
        /// yields false. Any exception from the file checks also yields false instead of
        /// propagating.
        /// </summary>
        private bool CheckRingToneFile(string filePath)
        {
            var valid = true;

            try
            {
                if (string.IsNullOrEmpty(filePath))
                {
                    valid = false;
                }
                else if (!System.IO.File.Exists(filePath))
                {
                    valid = false;
                }
                else
                {
                    var extension = System.IO.Path.GetExtension(filePath);
                    if (!extension.ToLower().Equals(".wav"))
                    {
                        valid = false;
                    }
                }
            }
            catch
            {
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Disconnects the player from speakerMixer before disposing it, so the connector no longer
        /// routes a released player into the mix.
        /// </summary>
        private void DisposeRingTonePlayer(WaveStreamPlayback player)
        {
            if (player != null)
            {
                audioConnector.Disconnect(player, speakerMixer);
                player.Dispose();

                player = null;
            }
        }

        /// <summary>
        /// Video path: the call receiver feeds RemoteImageProvider. When present, the webcam feeds
        /// both the local preview and the call sender, so the same frames are shown locally and
        /// sent.
        /// </summary>
        private void InitVideo()
        {
            try
            {
                #region init all video objects

                WebCamera = WebCamera.GetDefaultDevice();

                LocalImageProvider = new BitmapSourceProvider();
                RemoteImageProvider = new BitmapSourceProvider();

                phoneCallVideoReceiver = new PhoneCallVideoReceiver();
                phoneCallVideoSender = new PhoneCallVideoSender();

                #endregion

                videoConnector.Connect(phoneCallVideoReceiver, RemoteImageProvider);

                if (WebCamera != null)
                {
                    videoConnector.Connect(WebCamera, LocalImageProvider);
                    videoConnector.Connect(WebCamera, phoneCallVideoSender);
                }

                var videoHandlers = new Dictionary<string, VoIPMediaHandler>();

                videoHandlers.Add("LocalImageProvider", LocalImageProvider);
                videoHandlers.Add("RemoteImageProvider", RemoteImageProvider);
                videoHandlers.Add("PhoneCallVideoReceiver", phoneCallVideoReceiver);
                videoHandlers.Add("PhoneCallVideoSender", phoneCallVideoSender);

                videoCollection = new MediaHandlerCollection(videoConnector, videoHandlers);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Called by Init only when a microphone exists; the unsubscribe counterpart runs in
        /// Dispose before the device is disposed.
        /// </summary>
        private void SubscribeToMicrophoneEvents()
        {
            if (Microphone == null) return;

            Microphone.Stopped += new EventHandler(Microphone_Stopped);
        }

        private void UnsubscribeFromMicrophoneEvents()
        {
            if (Microphone == null) return;

            Microphone.Stopped -= Microphone_Stopped;
        }

        /// <summary>
        /// Re-raises the device event with this handler as sender, so subscribers never see the
        /// device object.
        /// </summary>
        private void Microphone_Stopped(object sender, EventArgs e)
        {
            MicrophoneStopped?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Speaker counterpart of SubscribeToMicrophoneEvents, also called only from Init.
        /// </summary>
        private void SubscribeToSpeakerEvents()
        {
            if (Speaker == null) return;

            Speaker.Stopped += new EventHandler(Speaker_Stopped);
        }

        private void UnsubscribeFromSpeakerEvents()
        {
            if (Speaker == null) return;

            Speaker.Stopped -= Speaker_Stopped;
        }

        private void Speaker_Stopped(object sender, EventArgs e)
        {
            SpeakerStopped?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region public functions

        public void StartPlayDtmfSequence(string SignalSequence, int Puration, int Pause)
        {
        }

        public void StopPlayDtmfSequence()
        {
        }
        #endregion

        #region internal functions
        /// <summary>
        /// DTMF calls are ignored until Init has run and after Dispose. The int overloads pass a
        /// numeric event code straight to the player.
        /// </summary>
        internal void StartDtmf(DtmfNamedEvents signal)
        {
            if (!_initialized) return;

            dtmfPlayer.Start(signal);
        }

        internal void StartDtmf(int signal)
        {
            if (!_initialized) return;

            dtmfPlayer.Start(signal);
        }

        /// <summary>
        /// The signal argument is not used; Stop halts whatever tone the player is producing.
        /// </summary>
        internal void StopDtmf(DtmfNamedEvents signal)
        {
            if (!_initialized) return;

            dtmfPlayer.Stop();
        }

        internal void StopDtmf(int signal)
        {
            if (!_initialized) return;

            dtmfPlayer.Stop();
        }

        /// <summary>
        /// Stores the level, notifies bindings through OnPropertyChanged, and then raises
        /// MicrophoneLevelChanged with the same value.
        /// </summary>
        private void Microphone_LevelChanged(object sender, VoIPEventArgs<float> e)
        {
            MicrophoneLevel = e.Item;

            OnPropertyChanged("MicrophoneLevel");
            OnMicrophoneLevelChanged(e.Item);
        }

        private void Speaker_LevelChanged(object sender, VoIPEventArgs<float> e)
        {
        }

        private void OnMicrophoneLevelChanged(float value) =>
            MicrophoneLevelChanged?.Invoke(this, new GEventArgs<float>(value));

        private void OnSpeakerLevelChanged(float value) =>
            SpeakerLevelChanged?.Invoke(this, new GEventArgs<float>(value));

        /// <summary>
        /// Ring and ringback controls do nothing when the matching player was never created.
        /// </summary>
        public void StartRingtone()
        {
            ringtonePlayer?.StartStreaming();
        }

        public void StopRingtone()
        {
            ringtonePlayer?.StopStreaming();
        }

        public void StartRingback()
        {
            ringbackPlayer?.StartStreaming();
        }

        public void StopRingback()
        {
            ringbackPlayer?.StopStreaming();
        }

        #endregion

        #region Audio

        /// <summary>
        /// Binds the outgoing sender to the call directly and then every handler in the audio
        /// collection. The collection is null if InitAudio failed before creating it.
        /// </summary>
        public void AttachAudio(IPhoneCall call)
        {
            phoneCallAudioSender.AttachToCall(call);
            audioCollection?.AttachToCall(call);
        }

        /// <summary>
        /// Releases the audio collection's handlers from the current call; the devices and tone
        /// players keep running.
        /// </summary>
        public void DetachAudio()
        {
            audioCollection?.Detach();
        }

        #endregion

        #region Video

        public void AttachVideo(IPhoneCall call)
        {
            videoCollection?.AttachToCall(call);
        }

        public void DetachVideo()
        {
            videoCollection?.Detach();
        }

        /// <summary>
        /// Starts or stops the handlers in the video collection. The webcam itself is controlled
        /// separately by StartLocalVideo and StopLocalVideo.
        /// </summary>
        public void StartVideo()
        {
            if (videoCollection != null)
                videoCollection.Start();
        }

        public void StopVideo()
        {
            if (videoCollection != null)
                videoCollection.Stop();
        }

        /// <summary>
        /// Starting the camera feeds both the local preview and the video sender, as wired in
        /// InitVideo.
        /// </summary>
        public void StartLocalVideo()
        {
            if (WebCamera != null)
                WebCamera.Start();
        }

        public void StopLocalVideo()
        {
            if (WebCamera != null)
                WebCamera.Stop();
        }

        #endregion

        #region IDispose

        /// <summary>
        /// Disposes the audio connector first, then unsubscribes and disposes the microphone and
        /// speaker, the tone players, the video connector and the webcam. Clearing the flag makes
        /// later DTMF calls no-ops.
        /// </summary>
        public void Dispose()
        {
            if (audioConnector != null)
                audioConnector.Dispose();

            if (Microphone != null)
            {
                UnsubscribeFromMicrophoneEvents();
                Microphone.Dispose();
            }

            if (Speaker != null)
            {
                UnsubscribeFromSpeakerEvents();
                Speaker.Dispose();
            }

            if (ringtonePlayer != null)
                ringtonePlayer.Dispose();

            if (ringbackPlayer != null)
                ringbackPlayer.Dispose();

            if (videoConnector != null)
                videoConnector.Dispose();

            if (WebCamera != null)
                WebCamera.Dispose();

            _initialized = false;
        }
        #endregion
    }
}
