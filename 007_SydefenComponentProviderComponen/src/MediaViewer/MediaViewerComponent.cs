/*
 * Connects shared-property inputs from the communication framework to a media player view, and
 * reports what the view does back out as shared-property outputs. InitStaticProperties registers
 * the configurable properties, three outputs and a set of input handlers. Each input handler,
 * after converting the value where it needs to, builds a MediaPlayerCommandPacket through
 * SendActionToView. Commands coming back from the view either publish the current source or
 * media-ended state, record the volume, or start a one-second timer that polls for a snapshot
 * file. _CurrentMediaSource is shared state: the MediaSource setter, AfterLoad, TriggerValue and
 * the source inputs write it, and every packet sent to the view reads it.
 */
using System;
using Sydefen.Component.Definitions;

using Sydefen.Utils.Conversion;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Component.Definitions.Communication;

using System.IO;
using Sydefen.DataPackets.MediaPlayer;

namespace Sydefen.ComponentProvider.Components.MediaViewer {
  public class MediaViewerComponent : SydefenVisibleComponent {
    /// <summary>
    /// Holds the last value received on SpInPlay, whether true or false.
    /// </summary>
    private bool _PlayPauseState;
    private SharedProperty _SpOutCurrentMediaSource;
    private SharedProperty _SpOutSnapshotFileName;
    private SharedProperty _SpOutMediaEnded;
    private SharedProperty _SpInOutReplay;

    private string _CurrentMediaSource = string.Empty;

    /// <summary>
    /// Copied into every MediaViewerPacket sent to the view, both the startup push and the
    /// actual-value reply.
    /// </summary>
    private DataPackets.MediaViewer.MediaViewerState _CurrentViewerState;

    /// <summary>
    /// Polls for the snapshot file. InitTimer sets the interval and handler, and only the
    /// GetSnapshotFileName command from the view enables the timer.
    /// </summary>
    private System.Timers.Timer timer = new System.Timers.Timer();
    private string _SnapshotFile = string.Empty;
    /// <summary>
    /// Starts at 50 and is then overwritten by each VolumeChanged command from the view.
    /// </summary>
    private int _CurrentVolume = 50;


    public string MediaSource {
      get { return (string)GetValue("MediaSource"); }
      set {
        // The setter also updates _CurrentMediaSource, so the stored property and the source sent
        // to the view stay the same.
        SetValue("MediaSource", value);
        _CurrentMediaSource = value;
      }
    }

    public bool Replay {
      get { return (bool)GetValue("Replay"); }
      set {
        SetValue("Replay", value);
      }
    }

    public override void InitStaticProperties() {
      base.InitStaticProperties();
      base.AddProperty("MediaSource", typeof(string), 0, string.Empty);
      base.AddProperty("UserName", typeof(string), 0, string.Empty);
      base.AddProperty("Password", typeof(string), 0, string.Empty);
      base.AddProperty("Replay", typeof(bool), 0x200, false);
      // Outputs are registered without a receive handler. Their returned SharedProperty objects
      // are kept so SendValue can publish on them later.
      _SpOutCurrentMediaSource = base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), "SpOutCurrentMediaSource", typeof(string), null, true);
      _SpOutSnapshotFileName = base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), "SpOutSnapshotFileName", typeof(string), null, true);
      _SpOutMediaEnded = base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), "SpOutMediaEnded", typeof(bool), null, true);

      // Each input accepts the listed types, and the given handler runs for every value received
      // from the communication framework.
      base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), "SpInPlay", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpInPlayRecievedHandler), null, true, false);
      base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), "SpInStop", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpInStopRecievedHandler), null, true, false);
      base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), "SpInMediaSource", new Type[] { typeof(string), typeof(DataPointStringValue), typeof(DataPointStringExtendedValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpInMediaSourceReceivedHandler), null, true, false);
      base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), "SpInMediaSourceInWindow", new Type[] { typeof(string), typeof(DataPointStringValue), typeof(DataPointStringExtendedValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpInMediaSourceInWindowReceivedHandler), null, true, false);
      base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), "SpInOpenCameraWindow", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpInOpenWindowReceivedHandler), null, true, false);
      base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), "SpInTriggerSnapshot", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpInTriggerSnapshotRecievedHandler), null, true, false);
      base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), "SpInToggleMute", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpInToggleMuteRecievedHandler), null, true, false);
      base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), "SpInPause", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpInPauseRecievedHandler), null, true, false);
      // Unlike the other inputs, SpInVolume only accepts a plain int.
      base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), "SpInVolume", new Type[] { typeof(int) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpInVolumeRecievedHandler), null, true, false);
      base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), "SpInVolumePlus", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpInVolumePlusRecievedHandler), null, true, false);
      base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), "SpInVolumeMinus", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpInVolumeMinusRecievedHandler), null, true, false);
      // SpInReplayOnOff is registered with both an output type and input types. It is kept in a
      // field so the stored Replay value can be published on it at startup.
      _SpInOutReplay = base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), "SpInReplayOnOff", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpInOutReplayReceivedHandler), null, true, false);

      // Drops the mouse-over output that the base class registers, so this component does not
      // expose it.
      base.SharedProperties.RemoveSharedProperty(_SpOutMouseOver.SPID); // no extern value needed
      InitTimer();
    }

    public override void AfterLoad() {
      base.AfterLoad();
      // Re-reads the loaded MediaSource property so the view packets and the OpenCameraWindow
      // input use the configured source from the start.
      _CurrentMediaSource = MediaSource;
    }

    public override void SendValuesAfterAllComponentsAreTurnedOn() {
      base.SendValuesAfterAllComponentsAreTurnedOn();
      // Publishes the persisted Replay flag once all components are on. It then pushes a full
      // state packet to the view.
      _SpInOutReplay.SendValue(Replay);
      DataPackets.MediaViewerPacket packet = new DataPackets.MediaViewerPacket(base.GetID());
      SetVisibility(packet);
      packet.CurrentVideoSource = _CurrentMediaSource;
      packet.CurrentMediaViewerState = _CurrentViewerState;
      SendDataToView(packet);
    }

    public override void SimulationOff() {
      base.SimulationOff();
    }

    private void InitTimer() {
      timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
      timer.Interval = 1000d;
    }

    /// <summary>
    /// Counts consecutive timer ticks without the snapshot file. It is reset to 0 both on success
    /// and on giving up, so the next request starts fresh.
    /// </summary>
    private int i = 0;
    /// <summary>
    /// Runs once per second while enabled. If the file exists, its path is published and polling
    /// stops. Otherwise i increases, and on the sixth miss (i becomes 6, so i &gt; 5) polling stops
    /// without publishing anything.
    /// </summary>
    private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e) {
      try {
        if (System.IO.File.Exists(_SnapshotFile)) {
          _SpOutSnapshotFileName.SendValue(_SnapshotFile);
          i = 0;
          timer.Enabled = false;
        }
        else {
          i++;
          if (i > 5) {
            i = 0;
            timer.Enabled = false;
          }
        }
      }
      catch (Exception ex) {
        SimpleTrace.Error(ex.ToString());
      }
    }

    #region receive cmd from view
    public override void CommandReceivedFromViewModel(Sydefen.DataPackets.SydefenCommandPacket value) {
      // The base class handles the packet first. Only MediaViewerCommandPacket instances are acted
      // on here; other packet types are ignored.
      base.CommandReceivedFromViewModel(value);
      try {
        Sydefen.DataPackets.MediaViewer.MediaViewerCommandPacket cp = value as Sydefen.DataPackets.MediaViewer.MediaViewerCommandPacket;
        if (cp != null) {
          switch (cp.Action) {
            case Sydefen.DataPackets.MediaViewer.MediaViewerAction.GetCurrentMediaSource:
              _SpOutCurrentMediaSource.SendValue(_CurrentMediaSource);
              break;
            case Sydefen.DataPackets.MediaViewer.MediaViewerAction.GetSnapshotFileName:
              // The view sends the path it will write the snapshot to, and polling begins. A
              // second request during polling replaces the path but does not reset the miss
              // counter i.
              _SnapshotFile = cp.parameter;
              timer.Enabled = true;
              break;
            case DataPackets.MediaViewer.MediaViewerAction.VolumeChanged:
              // Convert.ToInt32 throws on a non-numeric parameter. The catch below then logs it,
              // and _CurrentVolume is left unchanged.
              int volume = Convert.ToInt32(cp.parameter);
              _CurrentVolume = volume;
              break;
            case Sydefen.DataPackets.MediaViewer.MediaViewerAction.MediaEnded:
              // MediaEnded sets the output to true, and MediaStarted resets it to false, so each
              // playback can raise it again.
              _SpOutMediaEnded.SendValue(true);
              break;
            case Sydefen.DataPackets.MediaViewer.MediaViewerAction.MediaStarted:
              _SpOutMediaEnded.SendValue(false);
              break;
            default:
              break;
          }
        }
      }
      catch (Exception e) {
        SimpleTrace.Error(e.ToString());
      }
    }
    #endregion

    #region receive sp

    private void SpInVolumeRecievedHandler(object value, DateTime ts, SharedProperty sp) {
      try {
        // The SetVolume command is only forwarded when the converter returns a value; a null
        // result sends nothing.
        int? newVolumeRaw = SydefenValueConverter.ConvertToInt32(value);
        if (newVolumeRaw != null)
          SendActionToView(MediaPlayerAction.SetVolume, sp.ClientID, newVolumeRaw);
      }
      catch (Exception e) {
        SimpleTrace.Error(e.ToString());
      }
    }

    private void SpInVolumePlusRecievedHandler(object value, DateTime ts, SharedProperty sp) {
      try {
        bool bValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        // The converted boolean is forwarded as the parameter whether it is true or false.
        SendActionToView(MediaPlayerAction.VolumePlus, sp.ClientID, bValue);
      }
      catch (Exception e) {
        SimpleTrace.Error(e.ToString());
      }
    }

    private void SpInVolumeMinusRecievedHandler(object value, DateTime ts, SharedProperty sp) {
      try {
        // The value is converted to a numeric type and passed on as the VolumeMinus parameter.
        object volume = SydefenValueConverter.ConvertToNumericDotNetType(value);
        SendActionToView(MediaPlayerAction.VolumeMinus, sp.ClientID, volume);
      }
      catch (Exception e) {
        SimpleTrace.Error(e.ToString());
      }
    }

    private void SpInOutReplayReceivedHandler(object value, DateTime ts, SharedProperty sp) {
      try {
        bool repl = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        // Maps the boolean to one of two distinct actions, so no parameter is needed.
        SendActionToView(repl ? MediaPlayerAction.ReplayActive : MediaPlayerAction.ReplayInActive, sp.ClientID, null);
      }
      catch (Exception ex) {
        SimpleTrace.DebugError(ex.ToString());
      }
    }

    private void SpInTriggerSnapshotRecievedHandler(object value, DateTime ts, SharedProperty sp) {
      // The value is not inspected, so any received value, including false, triggers a snapshot.
      // This handler has no try block, so exceptions reach the caller.
      SendActionToView(MediaPlayerAction.SaveSnapshot, sp.ClientID, null);
    }

    private void SpInMediaSourceReceivedHandler(object value, DateTime ts, SharedProperty sp) {
      try {
        object newSource = SydefenValueConverter.ConvertToStringDotNetType(value);
        if (newSource != null) {
          // The source is stored before the view is told, so later startup pushes, actual-value
          // replies and OpenCameraWindow requests reuse it. The client id passed is 0 rather than
          // sp.ClientID.
          _CurrentMediaSource = newSource as string;
          SendActionToView(MediaPlayerAction.SetSource, 0, _CurrentMediaSource);
        }
      }
      catch (Exception e) {
        SimpleTrace.Error(e.ToString());
      }
    }

    private void SpInMediaSourceInWindowReceivedHandler(object value, DateTime ts, SharedProperty sp) {
      try {
        object newSource = SydefenValueConverter.ConvertToStringDotNetType(value);
        if (newSource != null) {
          // Same as SpInMediaSource, but the view is asked to show the source in another window.
          _CurrentMediaSource = newSource as string;
          SendActionToView(MediaPlayerAction.SetSourceInOtherWindow, 0, _CurrentMediaSource);
        }
      }
      catch (Exception e) {
        SimpleTrace.Error(e.ToString());
      }
    }

    private void SpInOpenWindowReceivedHandler(object value, DateTime ts, SharedProperty sp) {
      try {
        bool bValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        // Opens the window with the last stored source, whatever the received value was.
        SendActionToView(MediaPlayerAction.OpenWindowWithSource, 0, _CurrentMediaSource);
      }
      catch (Exception e) {
        SimpleTrace.Error(e.ToString());
      }
    }

    private void SpInPlayRecievedHandler(object value, DateTime ts, SharedProperty sp) {
      bool play = SydefenValueConverter.ConvertToBooleanDotNetType(value);
      // Only true sends Play; false only updates _PlayPauseState.
      if (play) {
        SendActionToView(MediaPlayerAction.Play, sp.ClientID, null);
      }
      _PlayPauseState = play;
    }

    private void SpInStopRecievedHandler(object value, DateTime ts, SharedProperty sp) {
      SendActionToView(MediaPlayerAction.Stop, sp.ClientID, null);
    }

    private void SpInPauseRecievedHandler(object value, DateTime ts, SharedProperty sp) {
      SendActionToView(MediaPlayerAction.Pause, sp.ClientID, null);
    }

    private void SpInToggleMuteRecievedHandler(object value, DateTime ts, SharedProperty sp) {
      try {
        bool mute = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        SendActionToView(MediaPlayerAction.ToggleMute, sp.ClientID, mute);
      }
      catch (Exception e) {
        SimpleTrace.Error(e.ToString());
      }

    }

    /// <summary>
    /// Every command sent from this class to the view is built here. The action, client id and
    /// optional parameter go into one packet sent with SendCommandToSingleView.
    /// </summary>
    private void SendActionToView(MediaPlayerAction action, int ClientID, object param) {
      Sydefen.DataPackets.MediaPlayer.MediaPlayerCommandPacket packet = new DataPackets.MediaPlayer.MediaPlayerCommandPacket(this.GetID());
      packet.Action = action;
      packet.ClientID = ClientID;
      packet.Parameter = param;
      SendCommandToSingleView(packet);
    }

    #endregion

    #region trigger property

    public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage) {
      // The base class gets the first chance to handle the property. Only when it returns false
      // are this class's two names checked, and unknown names return false.
      bool ret = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
      if (ret == false) {
        if (sInternalPropertyName == "MediaSource") {
          ret = TriggerMediaSourceValue(Value, ref ErrorMessage);
        }
        else if (sInternalPropertyName == "Replay") {
          ret = TriggerReplay(Value, ref ErrorMessage);
        }
      }
      return ret;
    }

    private bool TriggerReplay(object Value, ref string errMsg) {
      bool ret = true;
      try {
        // Unboxing throws for a null or non-bool Value. The exception message is returned through
        // errMsg, and the method reports failure.
        Replay = (bool)Value;
      }
      catch (Exception ex) {
        SimpleTrace.DebugError(ex.ToString());
        errMsg = ex.Message;
        ret = false;
      }
      return ret;
    }

    private bool TriggerMediaSourceValue(object Value, ref string ErrorMessage) {
      bool ret = true;
      try {
        // A non-string Value becomes an empty source instead of failing the trigger.
        MediaSource = Value is string ? (string)Value : string.Empty;
        _CurrentMediaSource = MediaSource;
      }
      catch (Exception e) {
        ret = false;
        SimpleTrace.Error(e.ToString());
      }
      return ret;
    }

    #endregion

    #region getactualvalue

    /// <summary>
    /// Get Actual value packet
    /// </summary>
    public override DataPackets.SydefenDataPacket GetActualValue(int ClientId) {
      DataPackets.MediaViewerPacket cvp = null;
      //Create Datapacket for view
      cvp = new DataPackets.MediaViewerPacket(base.GetID());
      SetVisibility(cvp);
      cvp.CurrentVideoSource = _CurrentMediaSource;
      cvp.CurrentMediaViewerState = _CurrentViewerState;
      // Marks the packet as a reply to an actual-value request, unlike the otherwise identical
      // packet pushed in SendValuesAfterAllComponentsAreTurnedOn.
      cvp.IsGetLVRequest = true;
      return cvp;
    }

    #endregion

    #region dispose
    public override void Dispose() {
      base.Dispose();
      // The null check makes a second Dispose call do nothing. The timer is disabled before its
      // handler is detached.
      if (timer != null) {
        timer.Enabled = false;
        // A new delegate for the same target and method compares equal, so this removes the
        // handler added in InitTimer.
        timer.Elapsed -= new System.Timers.ElapsedEventHandler(timer_Elapsed);
        timer = null;
      }
    }
    #endregion
  }
}
