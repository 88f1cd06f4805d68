/*
 * Backs a media player control with notifying properties: playback flags, volume, mute, load
 * behaviour, and the stored MediaSource and AutoStart values. InitStaticProperties registers the
 * stored properties and AfterLoad then picks the starting playback state. Incoming command packets
 * are turned into flag changes, volume or source updates. TriggerValue sets the stored properties
 * by name once the base class has declined them.
 */
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.DataPackets.MediaPlayer;
using System;
using System.IO;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ViewModelVisible.MediaPlayer
{
    public class MediaPlayerViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// These backing fields are public, so writing them directly skips OnPropertyChanged and
        /// bound views will not see the change.
        /// </summary>
        public bool _Play = false;
        public bool _Stop = false;
        public bool _Pause = false;
        public double _Volume = 0;
        public bool _IsMuted = false;

        /// <summary>
        /// The setter raises a change on every assignment without comparing values. That is why
        /// callers set false and then true: listeners see a real transition to true even when the
        /// flag was already true.
        /// </summary>
        public bool Play
        {
            get { return _Play; }
            set
            {
                _Play = value;
                OnPropertyChanged("Play");
            }
        }

        public bool Stop
        {
            get { return _Stop; }
            set
            {
                _Stop = value;
                OnPropertyChanged("Stop");
            }
        }

        public bool Pause
        {
            get { return _Pause; }
            set
            {
                _Pause = value;
                OnPropertyChanged("Pause");
            }
        }

        public double Volume
        {
            get { return _Volume; }
            set
            {
                _Volume = value;
                OnPropertyChanged("Volume");
            }
        }

        /// <summary>
        /// Read from the property store rather than a field. The string cast depends on the
        /// "MediaSource" entry that InitStaticProperties adds with an empty-string default.
        /// </summary>
        public string MediaSource
        {
            get { return (string)GetValue("MediaSource"); }
            set
            {
                SetValue("MediaSource", value);
                OnPropertyChanged("MediaSource");
            }
        }

        public bool IsMuted
        {
            get { return _IsMuted; }
            set
            {
                _IsMuted = value;
                OnPropertyChanged("IsMuted");
            }
        }

        private MediaState _LoadedBehavior;
        public MediaState LoadedBehavior
        {
            get { return _LoadedBehavior; }
            set
            {
                _LoadedBehavior = value;
                OnPropertyChanged("LoadedBehavior");
            }
        }

        /// <summary>
        /// Unlike the other properties, this setter raises no change notification.
        /// </summary>
        public bool AutoStart
        {
            get
            {
                return (bool)GetValue("AutoStart");
            }
            set
            {
                SetValue("AutoStart", value);
            }
        }

        /// <summary>
        /// The base registration runs first. The two stored properties are then added, and the
        /// activation flags and a starting volume of 0.3 are set.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("MediaSource", typeof(string), Definitions.BitFlags.SydefenComponentModelProperyFlags_None, string.Empty);
            AddProperty("AutoStart", typeof(bool), Definitions.BitFlags.SydefenComponentModelProperyFlags_None, false);

            SetRightsActivationFlags();
            InitMediaPlayer();
        }

        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = 1;
        }

        private void InitMediaPlayer()
        {
            Volume = 0.3;
        }

        /// <summary>
        /// The activation flags are written again after Init, so they hold 1 after loading,
        /// whatever the base load did.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            Init();

            SetRightsActivationFlags();
        }

        /// <summary>
        /// Stop is left true whenever IsEditor() is true, even if the Play branch runs. Play
        /// becomes true only when AutoStart is set and IsClient() returns true. Otherwise the
        /// player ends stopped with Play false.
        /// </summary>
        private void Init()
        {
            if (Definitions.AppFunctions.IsEditor())
            {
                Stop = true;
            }

            if (AutoStart && Definitions.AppFunctions.IsClient())
            {
                Play = true;
            }
            else
            {
                Stop = true;
                Play = false;
            }
        }

        /// <summary>
        /// When IsEditor() is true and AutoStart is set, starting the simulation pulses Play so
        /// that playback begins.
        /// </summary>
        public override void SimulationOn()
        {
            base.SimulationOn();

            if (Definitions.AppFunctions.IsEditor() && AutoStart)
            {
                Play = false;
                Play = true;
            }
        }

        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromComponentModel(value);
            var cmd = value;

            // Packets of any other type get only the base handling.
            if (!(cmd is MediaPlayerCommandPacket))
                return;

            // Conversion failures on Parameter are caught here and traced, so a bad command leaves
            // the earlier state unchanged.
            try
            {
                var c = (MediaPlayerCommandPacket)cmd;
                switch (c.Action)
                {
                    case MediaPlayerAction.PLAY:
                        Play = false;
                        Play = true;
                        break;

                    case MediaPlayerAction.STOP:
                        Stop = false;
                        Stop = true;
                        break;

                    case MediaPlayerAction.PAUSE:
                        Pause = false;
                        Pause = true;
                        break;

                    case MediaPlayerAction.MUTE:
                        // Convert.ToBoolean throws FormatException for strings other than "True"
                        // or "False", in any case, and returns false for null.
                        var isMuted = Convert.ToBoolean(c.Parameter);
                        IsMuted = isMuted;
                        break;
                    case MediaPlayerAction.VOLUME:
                        // The value is clamped to 0..100, and anything above 1 is then read as a
                        // percent. For example, 50 becomes 0.5 and 0.8 stays 0.8. Note that 1
                        // stays 1.0, while 2 becomes 0.02.
                        var vol = Convert.ToDouble(c.Parameter);
                        if (vol > 100)
                            vol = 100;
                        else if (vol < 0)
                            vol = 0;

                        if (vol > 1)
                            vol = vol / 100;

                        Volume = vol;
                        break;

                    case MediaPlayerAction.SRC:
                        // A parameter that is not a string is ignored and raises no error.
                        if (c.Parameter is string fileLocation)
                            MediaSource = fileLocation;
                        break;
                }
            }
            catch (Exception e)
            {
                Definitions.SimpleTrace.Error(e.ToString());
            }
        }

        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            // Every data packet updates visibility from its Visible flag.
            SetVisibility(value.Visible);
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // in basis klasse abarbeiten
            var ret = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            // Only names that the base did not handle are tried here. An unknown name leaves ret
            // false.
            if (!ret)
            {
                switch (sInternalPropertyName)
                {
                    case "MediaSource":
                        ret = TriggerMediaSource(Value);
                        break;

                    case "AutoStart":
                        ret = TriggerAutoStart(Value, ref ErrorMessage);
                        break;

                    default:
                        break;
                }
            }

            return ret;
        }

        private bool TriggerAutoStart(object value, ref string errMsg)
        {
            bool ret = true;
            try
            {
                // Unboxing throws when the value is not a bool, and also when it is null. The
                // exception message is returned through errMsg and the result is false.
                AutoStart = (bool)value;
            }
            catch (Exception e)
            {
                ret = false;
                errMsg = e.Message;
                Definitions.SimpleTrace.Error(e.ToString());
            }

            return ret;
        }

        /// <summary>
        /// File.Exists returns false for null, so a non-string value or a missing file leaves
        /// MediaSource unchanged. The result is true on every path, so the caller cannot tell
        /// whether the source was changed.
        /// </summary>
        private bool TriggerMediaSource(object Value)
        {
            var ret = true;

            try
            {
                var src = Value as string;
                if (File.Exists(src))
                {
                    MediaSource = src;
                }
            }
            catch (Exception e)
            {
                Definitions.SimpleTrace.Error(e.ToString());
            }

            return ret;
        }
    }
}
