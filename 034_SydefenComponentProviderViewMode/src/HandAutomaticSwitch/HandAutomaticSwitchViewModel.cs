/*
 * Drives a three-position switch on screen. Mouse-up handlers set SwitchState locally, then
 * SendSwitchStateToComponent copies that state into a reused command packet, logs the user action
 * and sends the packet to the model through LayerCommunicationFacade. Every handler first checks
 * HasUsableRight(Rights), whose activation flags are set in both InitStaticProperties and
 * AfterLoad. HandAutomaticSwitchTCDP packets from the component model replace SwitchState and
 * visibility whenever they arrive. TriggerValue can change the four state brushes at runtime.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

using Sydefen.Utils.WpfUtils;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.ComponentModel;

using Sydefen.Editors.WpfControl.ShapeControl;
using System.Windows;
using System.Windows.Threading;
using Sydefen.Definitions.Actions;
using Sydefen.Definitions.IList;



using System.Data.SqlClient;
using Sydefen.DataPackets.Data;
using Sydefen.Editors.WpfControl.VisibleControl;
using Sydefen.Definitions.HandAutomaticSwitch;
using Sydefen.Definitions.Rights;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Utils.Dispatcher.DispatcherUtils;
using Sydefen.Definitions.Graphic;
using Sydefen.Component.Definitions.HandAutomaticSwitch;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Resources;


namespace Sydefen.ComponentProvider.ViewModelVisible.HandAutomaticSwitch
{
	class HandAutomaticSwitchViewModel : SydefenVisibleComponentViewModel
	{
		/// <summary>
		/// Starts as UNDEFINED until a handler or a model packet sets it; unlike the brushes it is
		/// a plain field, not an entry registered with AddProperty.
		/// </summary>
		private HandAutomaticSwitchState _SwitchState = HandAutomaticSwitchState.UNDEFINED;

		/// <summary>
		/// One packet instance is reused for every send, and its state and ID are overwritten
		/// before each send.
		/// </summary>
		private HandAutomaticSwitchCommandPacket SwitchCommandPacket = new HandAutomaticSwitchCommandPacket();

		public HandAutomaticSwitchViewModel()
		{
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		public override void InitStaticProperties()
		{
			base.InitStaticProperties();

			// Registers the brushes with default colours; the property getters below read these
			// entries back by the same names.
			AddProperty("IStateBrush", typeof(GraphicInfo), SydefenProperty.cNone, SydefenBrushes.Red);
			AddProperty("OStateBrush", typeof(GraphicInfo), SydefenProperty.cNone, SydefenBrushes.White);
			AddProperty("AutoStateBrush", typeof(GraphicInfo), SydefenProperty.cNone, SydefenBrushes.Green);
			AddProperty("UnknownStateBrush", typeof(GraphicInfo), SydefenProperty.cNone, SydefenBrushes.BlueViolet);

			// Applied here and again in AfterLoad, so the flags have the same value after loading
			// as after static setup.
			SetRightsActivationFlags();
		}

		public override void AfterLoad()
		{
			base.AfterLoad();
			SetRightsActivationFlags();
		}

		#region model bindings
		public HandAutomaticSwitchState SwitchState
		{
			get { return _SwitchState; }
			// Notifies even when the value is unchanged, so each assignment in
			// DataReceivedFromComponentModel produces its own notification.
			set
			{
				_SwitchState = value;
				OnPropertyChanged(nameof(SwitchState));
			}
		}

		/// <summary>
		/// Each brush property reads and writes the property-table entry registered in
		/// InitStaticProperties, then notifies bindings.
		/// </summary>
		public GraphicInfo IStateBrush
		{
			get
			{
				return (GraphicInfo)GetValue(nameof(IStateBrush));
			}
			set
			{
				SetValue(nameof(IStateBrush), value);
				OnPropertyChanged(nameof(IStateBrush));
			}
		}

		public GraphicInfo OStateBrush
		{
			get
			{
				return (GraphicInfo)GetValue(nameof(OStateBrush));
			}
			set
			{
				SetValue(nameof(OStateBrush), value);
				OnPropertyChanged(nameof(OStateBrush));
			}
		}

		public GraphicInfo AutoStateBrush
		{
			get
			{
				return (GraphicInfo)GetValue(nameof(AutoStateBrush));
			}
			set
			{
				SetValue(nameof(AutoStateBrush), value);
				OnPropertyChanged(nameof(AutoStateBrush));
			}
		}

		public GraphicInfo UnknownStateBrush
		{
			get
			{
				return (GraphicInfo)GetValue(nameof(UnknownStateBrush));
			}
			set
			{
				SetValue(nameof(UnknownStateBrush), value);
				OnPropertyChanged(nameof(UnknownStateBrush));
			}
		}

		#endregion

		#region MouseUp
		/// <summary>
		/// Toggles between two requests: from OFF it asks for OUT_PROGRESS, and from any other
		/// state, including IN_PROGRESS and UNDEFINED, it goes back to OFF. The called handlers
		/// never read their event args, so null is passed.
		/// </summary>
		public void Label_MouseUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (HasUsableRight(Rights))
				{
					if (SwitchState == HandAutomaticSwitchState.OFF)
					{
						OState_MouseUp(this, null);
					}
					else
					{
						AutoState_MouseUp(this, null);
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Sets the state locally first so bindings update at once, then sends the same state to
		/// the model; without the right, nothing changes and nothing is sent.
		/// </summary>
		public void IState_MouseUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (HasUsableRight(Rights))
				{
					SwitchState = HandAutomaticSwitchState.IN_PROGRESS;
					SendSwitchStateToComponent(HandAutomaticSwitchState.IN_PROGRESS);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		public void OState_MouseUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (HasUsableRight(Rights))
				{
					SwitchState = HandAutomaticSwitchState.OUT_PROGRESS;
					SendSwitchStateToComponent(HandAutomaticSwitchState.OUT_PROGRESS);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		public void AutoState_MouseUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (HasUsableRight(Rights))
				{
					SwitchState = HandAutomaticSwitchState.OFF;
					SendSwitchStateToComponent(HandAutomaticSwitchState.OFF);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		#endregion

		/// <summary>
		/// Maps the requested state onto the shared packet and a log entry: OFF logs ClickAuto,
		/// IN_PROGRESS logs ClickOn and OUT_PROGRESS logs ClickOff. The logged text comes from the
		/// SwitchState property, which the callers set first. Any other value leaves the packet's
		/// previous state in place and still sends it.
		/// </summary>
		private void SendSwitchStateToComponent(HandAutomaticSwitchState HandAutomaticSwitch)
		{
			try
			{
				switch (HandAutomaticSwitch)
				{
					case HandAutomaticSwitchState.OFF:
						SwitchCommandPacket.SwitchState = HandAutomaticSwitchState.OFF;
						LogUserAction(UserActionDescriptions.ClickAuto, SwitchState.ToString());
						break;
					case HandAutomaticSwitchState.IN_PROGRESS:
						SwitchCommandPacket.SwitchState = HandAutomaticSwitchState.IN_PROGRESS;
						LogUserAction(UserActionDescriptions.ClickOn, SwitchState.ToString());
						break;
					case HandAutomaticSwitchState.OUT_PROGRESS:
						SwitchCommandPacket.SwitchState = HandAutomaticSwitchState.OUT_PROGRESS;
						LogUserAction(UserActionDescriptions.ClickOff, SwitchState.ToString());
						break;
				}
				SwitchCommandPacket.ID = ID;
				LayerCommunicationFacade.Singleton.SendCommandToModel(SwitchCommandPacket);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		#region Property Trigger

		public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
		{
			// The base result is kept only for names not handled here; for the four brush names
			// the specific trigger's result replaces it.
			bool result = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

			switch (sInternalPropertyName)
			{
				case nameof(IStateBrush):
					result = TriggerIStateBrush(Value);
					break;
				case nameof(OStateBrush):
					result = TriggerOStateBrush(Value);
					break;
				case nameof(AutoStateBrush):
					result = TriggerAutoStateBrush(Value);
					break;
				case nameof(UnknownStateBrush):
					result = TriggerUnknownStateBrush(Value);
					break;
			}
			return result;
		}

		public bool TriggerIStateBrush(object Value)
		{
			bool result = true;
			// A Value that is not a GraphicInfo makes the cast throw, which is logged and returned
			// as false with the brush unchanged.
			try
			{
				IStateBrush = (GraphicInfo)Value;
				SetValue(nameof(IStateBrush), Value);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				result = false;
			}
			return result;
		}

		public bool TriggerOStateBrush(object Value)
		{
			bool result = true;
			try
			{
				OStateBrush = (GraphicInfo)Value;
				SetValue(nameof(OStateBrush), Value);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				result = false;
			}
			return result;
		}

		public bool TriggerAutoStateBrush(object Value)
		{
			bool result = true;
			try
			{
				AutoStateBrush = (GraphicInfo)Value;
				SetValue(nameof(AutoStateBrush), Value);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				result = false;
			}
			return result;
		}

		public bool TriggerUnknownStateBrush(object Value)
		{
			bool result = true;
			try
			{
				UnknownStateBrush = (GraphicInfo)Value;
				SetValue(nameof(UnknownStateBrush), Value);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				result = false;
			}
			return result;
		}

		public override void DataReceivedFromComponentModel(SydefenDataPacket value)
		{
			base.DataReceivedFromComponentModel(value);
			try
			{
				// Only HandAutomaticSwitchTCDP packets are handled here; other packet types go
				// only to the base call above.
				if (value != null && value is HandAutomaticSwitchTCDP)
				{
					HandAutomaticSwitchTCDP SwitchStateDP = (HandAutomaticSwitchTCDP)value;
					SetVisibility(SwitchStateDP.Visible);
					this.SwitchState = SwitchStateDP.SwitchState;
					// For OFF the property passes through UNDEFINED and back to OFF, so anything
					// watching it sees a transition rather than only a repeated OFF.
					if (SwitchState == HandAutomaticSwitchState.OFF)
					{
						SwitchState = HandAutomaticSwitchState.UNDEFINED;
						SwitchState = HandAutomaticSwitchState.OFF;
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		public void SetState(HandAutomaticSwitchState state)
		{
		}
		#endregion

		private void SetRightsActivationFlags()
		{
			Rights.ActivationFlags = 3;
		}
	}
}
