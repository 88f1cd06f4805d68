/*
 * Connects an alarm clock component with its editor view through the AlarmClock shared property.
 * Data arriving on that property is merged into a cached AlarmClockToEditorData according to its
 * Actions value, then turned into an AlarmClockEditorAppTcdp and pushed to the view. The cache
 * later answers GetActualValue for clients that connect afterwards. Edits from the view go the
 * other way: they are repacked as AlarmClockToEditorData and sent out on the same property.
 * PrepareDataPacket also writes the private _AlarmTime, _Active and _OutputList fields, so both
 * directions share that state.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.DataPackets.AlarmClockEditorPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.AlarmClock;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.ComponentProvider.Components.AlarmClockEditor
{
	public class AlarmClockEditorComponent : SydefenVisibleComponent
	{
		/// <summary>
		/// One shared property carries data both ways: incoming values reach
		/// SPHandler_AlarmClockDataReceived, and SendDataToComponent sends view edits out on it.
		/// </summary>
		public SharedProperty _SPInOutAlarmClock { get; set; }
		private string _AlarmTime;
		private bool _Active;
		private AlarmClockOutputList _OutputList;
		/// <summary>
		/// Running merge of every packet received from the component; its own Actions value is
		/// never changed by UpdateLastReceivedData, so it keeps whatever the constructor set.
		/// </summary>
		private AlarmClockToEditorData _LastReceivedDataFormComponent = new AlarmClockToEditorData();
		private string _LastRecievedAlarmTime = string.Empty;
		
		public AlarmClockEditorComponent()
		{
			IsLockable = true;
		}
		
		public override void InitStaticProperties()
		{
			base.InitStaticProperties();
			
			// The handler is registered here, so no component data can arrive before
			// InitStaticProperties has run.
			_SPInOutAlarmClock = SharedProperties.AddSharedProperty(GetID, "AlarmClock", typeof(AlarmClockToEditorData), new Type[] { typeof(AlarmClockToEditorData) }, SPHandler_AlarmClockDataReceived, null, true);
		}
		
		public override SydefenDataPacket GetActualValue(int ClientId)
		{
			// If PrepareDataPacket throws, this empty packet carrying only the ID is returned
			// instead.
			AlarmClockEditorAppTcdp dp = new AlarmClockEditorAppTcdp(GetID());
			try
			{
				// The packet's fields come from whichever PrepareDataPacket case the cached
				// object's Actions selects; Actions is then forced to NoAction so the view treats
				// the packet as a plain state snapshot.
				dp = PrepareDataPacket(_LastReceivedDataFormComponent);
				dp.Actions = AlarmClockEditorActionRequests.NoAction;
			}
			catch (Exception exc)
			{
				SimpleTrace.Error(exc.ToString());
			}
			return dp;
		}
		
		private void SPHandler_AlarmClockDataReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			AlarmClockToEditorData data = null;
			try
			{
				// The 'as' cast yields null for a value of any other type, and such values are
				// ignored without a trace.
				data = value as AlarmClockToEditorData;
				if (data != null)
				{
					// The cache is updated before the packet is built, so a client that connects
					// right after this call sees the same state that was just pushed.
					UpdateLastReceivedData(data);
					AlarmClockEditorAppTcdp pkg = PrepareDataPacket(data);
					SendDataToView(pkg);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		
		/// <summary>
		/// Copies into the cache only the fields that the Actions value says have changed; an
		/// action not listed here leaves the cache untouched.
		/// </summary>
		private void UpdateLastReceivedData(AlarmClockToEditorData data)
		{
			switch (data.Actions)
			{
				default:
					break;
				case AlarmClockEditorActionRequests.TimeChanged:
					_LastReceivedDataFormComponent.AlarmTime = data.AlarmTime;
					_AlarmTime = data.AlarmTime;
					break;
				case AlarmClockEditorActionRequests.Activation:
				case AlarmClockEditorActionRequests.Deactivation:
					_Active = data.Active;
					_LastReceivedDataFormComponent.Active = data.Active;
					break;
				case AlarmClockEditorActionRequests.OutputChanged:
					_OutputList = data.OutputList;
					_LastReceivedDataFormComponent.OutputList = data.OutputList;
					break;
				// NoAction carries a full state, so every field is copied, including AlarmState.
				case AlarmClockEditorActionRequests.NoAction:
					_AlarmTime = data.AlarmTime;
					_LastReceivedDataFormComponent.AlarmTime = data.AlarmTime;
					_Active = data.Active;
					_LastReceivedDataFormComponent.Active = data.Active;
					_OutputList = data.OutputList;
					_LastReceivedDataFormComponent.OutputList = data.OutputList;
					_AlarmTime = data.AlarmTime;
					_LastReceivedDataFormComponent.AlarmTime = data.AlarmTime;
					_LastReceivedDataFormComponent.AlarmState = data.AlarmState;
					break;
				// Only AlarmState changes here; time, activation and outputs keep their cached
				// values.
				case AlarmClockEditorActionRequests.StartAlarmSignalChanged:
					_LastReceivedDataFormComponent.AlarmState = data.AlarmState;
					break;
			}
		}

		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
			
			return result;
		}

		public override void DataReceivedFromViewModel(SydefenDataPacket value)
		{
			base.DataReceivedFromViewModel(value);
			try
			{
				// Packets of any other type go only to the base handler.
				if(value is AlarmClockEditorAppTcdp)
				{
					AlarmClockEditorAppTcdp tcdp = (AlarmClockEditorAppTcdp)value;
					_AlarmTime = tcdp.AlarmTime;
					SendDataToComponent(tcdp);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		
		private void SendDataToComponent(AlarmClockEditorAppTcdp tcdp)
		{
			// The view packet's own Actions value is passed through unchanged, so the component
			// receives the same action the editor reported.
			_SPInOutAlarmClock.SendValue(new AlarmClockToEditorData(){AlarmTime = tcdp.AlarmTime, Active = tcdp.Active, OutputList = tcdp.GetAlarmClockOutputList(), Actions = tcdp.Actions});
		}
		
		/// <summary>
		/// Builds the view packet from the fields that the action covers and sets its Actions to
		/// match; an action not listed here yields a packet with only its ID and visibility set.
		/// </summary>
		private AlarmClockEditorAppTcdp PrepareDataPacket(AlarmClockToEditorData data)
		{
			AlarmClockEditorAppTcdp dp = new AlarmClockEditorAppTcdp(GetID());
			SetVisibility(dp);
			
			
			switch (data.Actions)
			{
				case AlarmClockEditorActionRequests.TimeChanged:
					_AlarmTime = data.AlarmTime;
					dp.AlarmTime = data.AlarmTime;
					_LastRecievedAlarmTime = data.AlarmTime;
					dp.Actions = AlarmClockEditorActionRequests.TimeChanged;
					break;
				case AlarmClockEditorActionRequests.Activation:
				// Deactivation is sent to the view as Activation; the Active flag carries the on
				// or off state.
				case AlarmClockEditorActionRequests.Deactivation:
					_Active = data.Active;
					dp.Active = data.Active;
					dp.Actions = AlarmClockEditorActionRequests.Activation;
					break;
				case AlarmClockEditorActionRequests.OutputChanged:
					_OutputList = data.OutputList;
					dp.SetAlarmClockOutputPacketList(data.OutputList);
					dp.Actions = AlarmClockEditorActionRequests.OutputChanged;
					break;
				case AlarmClockEditorActionRequests.NoAction:
					_AlarmTime = data.AlarmTime;
					_Active = data.Active;
					_OutputList = data.OutputList;
					dp.AlarmTime = data.AlarmTime;
					_LastRecievedAlarmTime = data.AlarmTime;
					dp.Active = data.Active;
					dp.SetAlarmClockOutputPacketList(data.OutputList);
					dp.Actions = AlarmClockEditorActionRequests.NoAction;
					dp.AlarmState = data.AlarmState;
					break;
				// Only the alarm state is sent; the other packet fields keep the values set by the
				// constructor.
				case AlarmClockEditorActionRequests.StartAlarmSignalChanged:
					dp.Actions = AlarmClockEditorActionRequests.StartAlarmSignalChanged;
					dp.AlarmState = data.AlarmState;
					break;
			}
			return dp;
		}
	}
}
