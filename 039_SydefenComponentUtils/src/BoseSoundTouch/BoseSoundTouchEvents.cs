/*
 * Defines the event payloads and matching delegate types that BoseSoundTouchWrapper uses to report
 * websocket state and device updates. Each delegate takes only its args object, with no sender,
 * and the wrapper fills the public fields before invoking the handler. Several args types have no
 * fields and only signal that something changed, so a handler that needs the new values has to
 * read them through the wrapper's control calls.
 */
using System;
using System.Collections.Generic;
using Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control;

namespace Sydefen.ComponentUtils.BoseSoundTouch
{
    public delegate void BoseSoundTouchWebsocketConnectionChangedDelegate(BoseSoundTouchWebsocketConnectionChangedEventArgs e);

    public class BoseSoundTouchWebsocketConnectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// True when raised from the websocket's open handler, false when raised from its close
        /// handler.
        /// </summary>
        public bool connected;
    }

    public delegate void BoseSoundTouchWebsocketErrorDelegate(BoseSoundTouchWebsocketErrorEventArgs e);

    public class BoseSoundTouchWebsocketErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Either the websocket library's error text or a summary composed from an errorUpdate
        /// message.
        /// </summary>
        public string error;
    }

    public delegate void BoseSoundTouchWebsocketPresetsUpdatedDelegate(BoseSoundTouchWebsocketPresetsUpdatedEventArgs e);

    public class BoseSoundTouchWebsocketPresetsUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Presets parsed from a presetsUpdated message; entries for which Preset.Parse returned
        /// null are left out, and the list can be empty.
        /// </summary>
        public List<Preset> presets;
    }

    public delegate void BoseSoundTouchWebsocketNowPlayingUpdatedDelegate(BoseSoundTouchWebsocketNowPlayingUpdatedEventArgs e);

    public class BoseSoundTouchWebsocketNowPlayingUpdatedEventArgs : EventArgs
    {
        public NowPlayingStruct nowPlaying;
    }

    public delegate void BoseSoundTouchWebsocketPresetSelectedDelegate(BoseSoundTouchWebsocketPresetSelectedEventArgs e);

    public class BoseSoundTouchWebsocketPresetSelectedEventArgs : EventArgs
    {
        public Preset preset;
    }

    public delegate void BoseSoundTouchWebsocketVolumeChangedDelegate(BoseSoundTouchWebsocketVolumeChangedEventArgs e);

    public class BoseSoundTouchWebsocketVolumeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both volumes are 0, and mute is false, when the matching element is missing or its text
        /// does not parse.
        /// </summary>
        public int targetVolume;
        public int actualVolume;
        public bool mute;
    }

    public delegate void BoseSoundTouchWebsocketBassChangedDelegate(BoseSoundTouchWebsocketBassChangedEventArgs e);

    /// <summary>
    /// Carries no values; the wrapper's Control_Bass_Get returns the current bass.
    /// </summary>
    public class BoseSoundTouchWebsocketBassChangedEventArgs : EventArgs
    {
    }

    public delegate void BoseSoundTouchWebsocketInfoChangedDelegate(BoseSoundTouchWebsocketInfoChangedEventArgs e);

    public class BoseSoundTouchWebsocketInfoChangedEventArgs : EventArgs
    {
    }

    public delegate void BoseSoundTouchWebsocketZonesChangedDelegate(BoseSoundTouchWebsocketZonesChangedEventArgs e);

    public class BoseSoundTouchWebsocketZonesChangedEventArgs : EventArgs
    {
    }

    public delegate void BoseSoundTouchEventDebugDelegate(BoseSoundTouchEventDebugEventArgs e);

    public class BoseSoundTouchEventDebugEventArgs : EventArgs
    {
        public string info;
    }

    public delegate void BoseSoundTouchEventDelegate(BoseSoundTouchEventReceivedEventArgs e);

    public class BoseSoundTouchEventReceivedEventArgs : EventArgs
    {
    };

}
