/*
 * Sets up a component that connects to a Loxone system. It registers stored properties for the
 * controls, the connection settings and a driver on/off flag, plus shared properties for debug
 * text, connection state, driver switching and verbosity. Property triggers that the base class
 * does not handle are sent to per-property handlers. After loading, it links each control to its
 * shared property ID, restores the driver flag and builds the channel map from the stored
 * structure JSON. Once all components are on, it starts Loxone setup in the background if the
 * driver is on, and always publishes the driver state.
 */
namespace Sydefen.ComponentProvider.Components.Loxone
{
	using System;
	using System.Threading.Tasks;
	using System.Timers;

	using Sydefen.Component.Definitions;
	using Sydefen.Component.Definitions.Communication;
	using Sydefen.Definitions;
	using Sydefen.Definitions.DataPoint;
	using Sydefen.Definitions.Loxone;
	using Sydefen.ComponentUtils.Loxone;
	

	public partial class LoxoneComponent : SydefenComponent
	{
		/// <summary>
		/// Parsed from the stored structure JSON in AfterLoad and then passed to FillChannelMap.
		/// </summary>
		private StructureFile Structure = null;
	

		private LoxoneWrapper _Loxone = null;
		/// <summary>
		/// Marked volatile so that writes from the reconnect timer or a background task are seen by
		/// other threads without locking.
		/// </summary>
		private volatile bool _Connected = false;
		private bool _Verbose = false;
		private Timer _CyclicCheckAndReconnectTimer;
		private volatile bool _StopRequestedConnectionTimer = false;
		private volatile bool _ConnectionCheckTimerRunning = false;

		#region shared properties

		private SharedProperty _SPOutDebugWeatherInfo = null;
		private SharedProperty _SPOutDebugValueStates = null;
		private SharedProperty _SPOutDebugTextMessages = null;
		private SharedProperty _SPOutDebugDayTimers = null;
		private SharedProperty _SPOutDebugTextStates = null;
		private SharedProperty _SPOutDebug = null;
		private SharedProperty _SPInVerbose = null;
		private SharedProperty _SPOutConnectionState = null;
		private SharedProperty _SPInOutDriverOnOff = null;
		private SharedProperty _SPInUpdateAll = null;
		#endregion

		private volatile bool _SendTaskRunning = false;

		// Properties
		public bool _Property_DriverOnOff
		{
			get { return (bool)GetValue("PropertyDriverOnOff"); }
			set { SetValue("PropertyDriverOnOff", value); }
		}

		public ConnectionConfig _Property_Connection
		{
			get { return (ConnectionConfig)GetValue("Connection"); }
			set { SetValue("Connection", value); }
		}

		public LoxoneControlsList _Property_Controls
		{
			get { return (LoxoneControlsList)GetValue("Controls"); }
			set { SetValue("Controls", value); }
		}

		public override void InitStaticProperties()
		{
			base.InitStaticProperties();

			// The defaults are an empty control list, an empty connection config and the driver
			// switched off.
			AddProperty("Controls", typeof(LoxoneControlsList), (ushort)8, new LoxoneControlsList());
			AddProperty("Connection", typeof(ConnectionConfig), (ushort)0, new ConnectionConfig());
			AddProperty("PropertyDriverOnOff", typeof(bool), (ushort)0, false);

			_SPOutDebug = SharedProperties.AddSharedProperty(GetID, "SpDebug", typeof(string), null, true);
			_SPOutDebugValueStates = SharedProperties.AddSharedProperty(GetID, "SpDebugValueStates", typeof(string), null, true);
			_SPOutDebugTextMessages = SharedProperties.AddSharedProperty(GetID, "SpDebugTextMessages", typeof(string), null, true);
			_SPOutDebugTextStates = SharedProperties.AddSharedProperty(GetID, "SpDebugTextStates", typeof(string), null, true);
			_SPOutConnectionState = SharedProperties.AddSharedProperty(GetID, "SpConnectionState", typeof(bool), null, true);

			_SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
			_SPInVerbose = SharedProperties.AddSharedProperty(GetID, "SpVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Verbose, null, true, false);

			// Gives the control list the connection settings. This must run after "Connection" is
			// added, because the getter reads that property.
			_Property_Controls.Connection = _Property_Connection;
		}

		public override bool IsConnection()
		{
			return true;
		}

		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			// The base class gets first claim. The component's own names are checked only if it
			// returns false, and a name that is not matched leaves the result false.
			bool ok = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

			if (!ok)
			{
				switch (sInternalPropertyName)
				{
					case "PropertyDriverOnOff":
						ok = TriggerDriverOnOff(value, ref errorMessage);
						break;

					case "Controls":
						ok = TriggerDevices(value, ref errorMessage);
						break;

					case "Connection":
						ok = TriggerConnection(value, ref errorMessage);
						break;
				}
			}

			return ok;
		}

		public override void AfterLoad()
		{
			base.AfterLoad();

			// Restores each control's SPID from the shared property with the same internal name. A
			// control with no match keeps the SPID it already had.
			foreach (LoxoneControl devX in _Property_Controls.Values)
			{
				SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(devX.Name);
				if (sp != null)
				{
					devX.SPID = sp.SPID;
				}
			}

			// Copies the stored flag into the runtime driver state, which
			// SendValuesAfterAllComponentsAreTurnedOn reads.
			_DriverOn = _Property_DriverOnOff;
			_Property_Controls.Connection = _Property_Connection;

			// Nur um Errors abzufangen!
			string errorText;
			// The return value and errorText are discarded. Whatever Parse writes to Structure
			// goes straight to FillChannelMap.
			StructureFile.Parse(_Property_Controls.StructureJson, out errorText, out Structure);


			FillChannelMap(Structure);
		}

		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();

			if (_DriverOn)
			{
				// InitLoxone runs on a separate task, so this method returns without waiting for
				// the connection.
				Task.Factory.StartNew(() => InitLoxone());
			}
			else
			{
				_SPOutConnectionState.SendValue(new DataPointBooleanValue(false));
			}

			// The driver state is published in both branches, so listeners see it whether or not a
			// connection is attempted.
			_SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
		}

	}
}
