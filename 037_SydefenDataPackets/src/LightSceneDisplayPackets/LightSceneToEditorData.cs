using System;
using System.Collections.Generic;
using Sydefen.DataPackets;

namespace Sydefen.Definitions.LightScene
{
    /// <summary>
    /// What the light scene component and its editor or display exchange over their shared
    /// property: the request or update, the scenes concerned, the channel states and a path for
    /// import and export. It carries the channel packets, so it lives with them in the packets'
    /// assembly (Sydefen.Definitions cannot see them).
    /// </summary>
    [Serializable]
    public class LightSceneToEditorData
    {
        /// <summary>
        /// The requests. The display names some of them its own way; those names are the same
        /// values (it saves the current state as a scene, recalls a scene, adds a scene, sets the
        /// values of an existing one).
        /// </summary>
        public enum LightSceneEditorActionRequests
        {
            Unknown,
            UpdateAllData,
            UpdateChannelState,
            StartChannelState,
            SaveLightScene,
            SetTemporaryValues,
            CreateNewLightScene,
            RecallLightScene,
            DeleteLightScene,
            Import,
            Export,
            PassActualChesultToConnectedElements,

            SaveState = SaveLightScene,
            RecallState = RecallLightScene,
            AddNewLightScene = CreateNewLightScene,
            UpdateExistingLightScene = SetTemporaryValues
        }

        public LightSceneEditorActionRequests Action { get; set; }

        public List<LightSceneConfig> LightScenes { get; set; } = new List<LightSceneConfig>();

        public List<LightSceneChannelPacket> Channels { get; set; } = new List<LightSceneChannelPacket>();

        /// <summary>
        /// File of an import or export.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// The request comes from the editor's window (the scene is saved with the channels' ignore
        /// flags as given).
        /// </summary>
        public bool FromUI { get; set; }
    }
}
