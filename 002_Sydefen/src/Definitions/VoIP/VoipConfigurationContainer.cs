using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Sydefen.Definitions.DoorPhone;

namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// The VoIP settings of a client machine or door phone, handed between the settings window
    /// and the component that applies them. A null section means "keep the current values".
    /// </summary>
    [Serializable]
    public class VoipConfigurationContainer
    {
        public SydefenSIPAccount SIPAccount { get; set; } = new SydefenSIPAccount();

        public DoorPhoneSettings DPSettings { get; set; } = new DoorPhoneSettings();

        public VoiceQuality VoiceQualitySettings { get; set; } = new VoiceQuality();

        public VideoCodecInfoList VideoCodecSettings { get; set; } = new VideoCodecInfoList();

        public AudioCodecInfoList AudioCodecSettings { get; set; } = new AudioCodecInfoList();

        public PhoneLineSettings PhoneLineSetting { get; set; } = new PhoneLineSettings();

        public NetworkSettings NetworkSetting { get; set; } = new NetworkSettings();

        public DpIPCameraSettings IPCamSettings { get; set; } = new DpIPCameraSettings();

        public DoorPhonePropertiesList DpPropertiesList { get; set; } = new DoorPhonePropertiesList();

        public string RingToneFilePath { get; set; } = string.Empty;

        public string RingToneBackFilePath { get; set; } = string.Empty;

        public bool RingToneOn { get; set; } = true;

        public bool AudioCallOnly { get; set; }

        /// <summary>
        /// The choices of the ring tone lists: "None" (no ringing) first, "Default" (the built-in
        /// tone) second, then the wave files of the ring tone folder.
        /// </summary>
        public string[] FillRingToneCmbs()
        {
            var items = new List<string>() { "None", "Default" };
            if (Directory.Exists(Paths.PathDef.GetDoorPhoneRingTonesPath))
            {
                items.AddRange(Directory.GetFiles(Paths.PathDef.GetDoorPhoneRingTonesPath, "*.wav"));
            }
            return items.ToArray();
        }

        /// <summary>
        /// A deep copy, so an editor can change the copy and keep the original until it is
        /// confirmed.
        /// </summary>
        public object Clone()
        {
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, this);
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }
    }
}
