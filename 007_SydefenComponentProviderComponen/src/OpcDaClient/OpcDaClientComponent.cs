/*
 * Links OPC DA items to shared-property channels: each configured node gets Value, Bad, Good,
 * StatusInfo, StatusString, Uncertain and Timestamp channels, plus one Value<i> channel per bit
 * when bit coding is on. After all components are on and the driver flag is set, InitOpcDaClient
 * creates an OpcClientWrapper for the nodes that have at least one channel with a positive NETID.
 * A worker thread drains the queued item-change events and publishes their values, with a pause
 * after each one during the first 60 s. Writes to Value channels go back to the server. Start and
 * stop requests are chained so they run one at a time, and CleanUp cancels the token that the
 * worker and the wrapper share.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.OPC;
using Sydefen.ComponentUtils.OPC.Client;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.OPC;
using Sydefen.Definitions.OpcDaClient;
using OpcNodeDataDirection = Sydefen.Definitions.OpcUaClient.OpcNodeDataDirection;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Info;
using Sydefen.Utils.Settings;

namespace Sydefen.ComponentProvider.Components.OpcDaClient;

public class OpcDaClientComponent : SydefenComponent {

	/// <summary>
	/// Replaced by every InitOpcDaClient call; null until the driver first starts.
	/// </summary>
	private OpcClientWrapper _OpcDaClient;
	/// <summary>
	/// Shared by the wrapper and the worker thread; cancelling it in CleanUp ends the worker loop
	/// and makes OnItemChanged drop new events.
	/// </summary>
	private CancellationTokenSource CTS;

	/// <summary>
	/// Tracks whether the driver should run; the DriverOnOff channel handler compares against it,
	/// so only real transitions start or stop the client.
	/// </summary>
	private bool _DriverOn = true;

	/// <summary>
	/// Maps a node name, and "name&lt;i&gt;" for each bit of a bit-coded node, to the node ID
	/// string that indexes _Property_Nodes.
	/// </summary>
	private Dictionary<string, string> _NodeIdMap = new Dictionary<string, string>();

	/// <summary>
	/// Held by node writes and by node-list trimming, so the list and _NodeIdMap do not change
	/// while a write resolves its node.
	/// </summary>
	private Object lockOutputList = new Object();

	private readonly Object lockDriverSwitch = new Object();
	/// <summary>
	/// Starts as an already completed task, so the first queued switch runs at once.
	/// </summary>
	private System.Threading.Tasks.Task driverSwitchTask = System.Threading.Tasks.Task.FromResult(true);

	// Runs driver start and stop work one after another, in the order it was requested.
	private void RunDriverSwitch(Action action) {
		lock (this.lockDriverSwitch) {
			// ContinueWith runs whether the previous step succeeded, failed or was cancelled, so
			// one failed start or stop does not block later ones; the lock makes reading and
			// replacing the tail of the chain a single step.
			this.driverSwitchTask = this.driverSwitchTask.ContinueWith(t => action(), System.Threading.Tasks.TaskScheduler.Default);
		}
	}

	/// <summary>
	/// Set by the worker while its loop runs; CleanUp polls it to wait briefly for the worker to
	/// stop.
	/// </summary>
	private bool _monitoredItemsChangedHandleThreadWorking = false;

	private Thread _monitoredItemsChangedHandleThread;

	private SharedProperty _SPOutDebug;
	private SharedProperty _spOutConnectionState;
	/// <summary>
	/// Milliseconds the worker sleeps after each published event during the startup phase; defaults
	/// to 20 and can be overridden by the editor or server setting.
	/// </summary>
	private int _spUpdateDelayOnInit = 20;
	private SharedProperty _SPInOutDriverOnOff;
	private System.Timers.Timer deactivateStartupPhaseTimer;
	/// <summary>
	/// True for 60 s after each client start (see the timer in InitOpcDaClient); while it is true,
	/// queued events carry the init delay.
	/// </summary>
	private bool _startupPhase = true;

	public OpcDaClientComponent() { }

	/// <summary>
	/// Queue entry that pairs an item-change event with the sleep, in ms, taken after it is
	/// handled; delay stays 0 outside the startup phase.
	/// </summary>
	private class ChangedObjectData {
		public MonitoredItemChangedEventArgs data;
		public int delay;

		public ChangedObjectData(MonitoredItemChangedEventArgs d) {
			data = d;
		}
	}

	private ConcurrentQueue<ChangedObjectData> _eventsToHandle = new ConcurrentQueue<ChangedObjectData>();

	//RuntimeProperties
	public bool _Property_DriverOnOff {
		get { return ((bool)(this.GetValue("DriverOnOff"))); }
		set { this.SetValue("DriverOnOff", value); }
	}

	public bool _Property_ReadOnInit {
		get { return ((bool)(this.GetValue("ReadOnInit"))); }
		set { this.SetValue("ReadOnInit", value); }
	}

	public ServerConnection _Property_ServerConnection {
		get { return ((ServerConnection)(this.GetValue("ServerConnection"))); }
		set { this.SetValue("ServerConnection", value); }
	}

	public OpcDaClientNodeList _Property_Nodes {
		get { return ((OpcDaClientNodeList)(this.GetValue("Nodes"))); }
		set { this.SetValue("Nodes", value); }
	}


	/// <summary>
	/// Reads the mass-driver init delay from whichever settings manager matches the running app,
	/// then registers the four runtime properties, the Debug and ConnectionState output channels,
	/// and the driver on/off channel, which is handled by SPHandler_DriverOnOff.
	/// </summary>
	public override void InitStaticProperties() {
		base.InitStaticProperties();

		object o = null;
		if (AppFunctions.IsEditor()) {
			o = EditorConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
		} else if (AppFunctions.IsServer()) {
			o = ServerConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
		}

		// If neither the editor nor the server branch applies, or the setting is null, the default
		// of 20 ms is kept.
		if (o != null) { this._spUpdateDelayOnInit = Convert.ToInt32(o); }

		//Add Runtime Properties
		this.AddProperty("Nodes", typeof(OpcDaClientNodeList), 0, new OpcDaClientNodeList());
		this.AddProperty("ServerConnection", typeof(ServerConnection), 0, new ServerConnection());
		this.AddProperty("DriverOnOff", typeof(bool), 0, false);
		this.AddProperty("ReadOnInit", typeof(bool), 0, false);

		this._SPOutDebug = this.SharedProperties.AddSharedProperty(this.GetID, ("Debug"), typeof(string), null, true);
		this._spOutConnectionState = this.SharedProperties.AddSharedProperty(this.GetID, ("ConnectionState"), typeof(bool), null, true);

		this._SPInOutDriverOnOff = this.SharedProperties.AddSharedProperty(
			this.GetID,
			("SpDriverOnOff"),
			typeof(DataPointBooleanValue),
			new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
			SPHandler_DriverOnOff,
			null,
			true,
			false);
	}

	/// <summary>
	/// Builds a display name from the internal channel name. '#' becomes '_' and '.' becomes '#',
	/// and the trailing channel word is then swapped for a localized suffix. Example:
	/// "Tank.Value&lt;3&gt;" becomes "Tank#Value&lt;3&gt;"; because it ends in '&gt;', the bit tag
	/// "&lt;3&gt;" is cut off and kept, and the result is "Tank#" + value suffix + "&lt;3&gt;".
	/// </summary>
	public override void GetAdditionalInfo(String spName, SharedPropertyInfo spinf) {
		if (String.IsNullOrEmpty(spName) || (spinf == null)) {
			return;
		}



		SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);

		String server_channelname = spName.Replace("#", "_").Replace(".", "#");
		String loc_suffix = "";

		if (server_channelname.EndsWith(">")) {
			loc_suffix = PDRes.GetString("OpcDaClient.CHANNEL_SUFFIX_VALUE");
			// Takes everything from the last '<' to the end, e.g. "<3>", so that it can be
			// appended after the localized suffix.
			String bit = server_channelname.Substring(server_channelname.LastIndexOf("<"), server_channelname.Length - server_channelname.LastIndexOf("<"));
			// ".Value".Replace(".", "") is just "Value": the dots in names were already turned
			// into '#', so the match is on the bare word.
			server_channelname = server_channelname.Substring(0, server_channelname.LastIndexOf(".Value".Replace(".", ""))) + loc_suffix + bit;
		}

		// A bit channel no longer ends in "Value" after the previous block, so only plain Value
		// channels reach this branch.
		if (server_channelname.EndsWith(".Value".Replace(".", ""))) {
			loc_suffix = PDRes.GetString("OpcDaClient.CHANNEL_SUFFIX_VALUE");
			server_channelname = server_channelname.Substring(0, server_channelname.LastIndexOf(".Value".Replace(".", ""))) + loc_suffix;
		}

		if (server_channelname.EndsWith(".Bad".Replace(".", ""))) {
			loc_suffix = PDRes.GetString("OpcDaClient.CHANNEL_SUFFIX_BAD");
			server_channelname = server_channelname.Substring(0, server_channelname.LastIndexOf(".Bad".Replace(".", ""))) + loc_suffix;
		} else		   if (server_channelname.EndsWith(".Good".Replace(".", ""))) {
			loc_suffix = PDRes.GetString("OpcDaClient.CHANNEL_SUFFIX_GOOD");
			server_channelname = server_channelname.Substring(0, server_channelname.LastIndexOf(".Good".Replace(".", ""))) + loc_suffix;
		} else		   if (server_channelname.EndsWith(".StatusInfo".Replace(".", ""))) {
			loc_suffix = PDRes.GetString("OpcDaClient.CHANNEL_SUFFIX_STATUS_INFO");
			server_channelname = server_channelname.Substring(0, server_channelname.LastIndexOf(".StatusInfo".Replace(".", ""))) + loc_suffix;
		} else		   if (server_channelname.EndsWith(".StatusString".Replace(".", ""))) {
			loc_suffix = PDRes.GetString("OpcDaClient.CHANNEL_SUFFIX_STATUS_STRING");
			server_channelname = server_channelname.Substring(0, server_channelname.LastIndexOf(".StatusString".Replace(".", ""))) + loc_suffix;
		} else		   if (server_channelname.EndsWith(".Timestamp".Replace(".", ""))) {
			loc_suffix = PDRes.GetString("OpcDaClient.CHANNEL_SUFFIX_TIMESTAMP");
			server_channelname = server_channelname.Substring(0, server_channelname.LastIndexOf(".Timestamp".Replace(".", ""))) + loc_suffix;
		} else		   if (server_channelname.EndsWith(".Uncertain".Replace(".", ""))) {
			loc_suffix = PDRes.GetString("OpcDaClient.CHANNEL_SUFFIX_UNCERTAIN");
			server_channelname = server_channelname.Substring(0, server_channelname.LastIndexOf(".Uncertain".Replace(".", ""))) + loc_suffix;
		}

		spinf.DisplayName = server_channelname;
		// Also copies the name onto the live shared property, when one exists, so both show the
		// same label.
		if ((sp != null) && (!String.IsNullOrEmpty(spinf.DisplayName))) { sp.DisplayName = spinf.DisplayName; }
	}

	public override bool ShowInDataPointListWindow() { return true; }

	public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst) {
		return OpcDaConnectionComponentInfoCreator.Create(this, lst);
	}

	/// <summary>
	/// The client is created on a thread-pool task so that connecting does not block the component
	/// startup sequence; with the driver off, the connection state is reported as false at once.
	/// The current driver state is published in both cases.
	/// </summary>
	public override void SendValuesAfterAllComponentsAreTurnedOn() {
		base.SendValuesAfterAllComponentsAreTurnedOn();
		if (this._DriverOn) {
			System.Threading.Tasks.Task.Factory.StartNew(() => {
				this.InitOpcDaClient();
			});
		} else {
			_spOutConnectionState.SendValue(new DataPointBooleanValue(false));
		}

		_SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(this._DriverOn));
	}

	/// <summary>
	/// Creates seven status and value channels for each node. Only the Value channel accepts
	/// writes, through SPHandler_NodeWriteRequest. Bit-coded nodes get 8, 16 or 32 extra
	/// Value&lt;i&gt; channels, matching their BOOLEAN data type; any other data type gets none.
	/// </summary>
	public override void InitDynamicProperties() {
		base.InitDynamicProperties();

		foreach (var node in this._Property_Nodes.Values) {
			SharedProperty mCommValue = this.SharedProperties.AddSharedProperty(
				this.GetID,
				(node.Name + ".Value"),
				node.GetTypeSending(),
				node.GetTypeReceiving(),
				SPHandler_NodeWriteRequest,
				null,
				false,
				false);

			this.SharedProperties.AddSharedProperty(
				this.GetID,
				(node.Name + ".Bad"),
				typeof(bool),
				null,
				null,
				null,
				false,
				false);

			this.SharedProperties.AddSharedProperty(
				this.GetID,
				(node.Name + ".Good"),
				typeof(bool),
				null,
				null,
				null,
				false,
				false);

			this.SharedProperties.AddSharedProperty(
				this.GetID,
				(node.Name + ".StatusInfo"),
				typeof(byte),
				null,
				null,
				null,
				false,
				false);

			this.SharedProperties.AddSharedProperty(
				this.GetID,
				(node.Name + ".StatusString"),
				typeof(string),
				null,
				null,
				null,
				false,
				false);

			this.SharedProperties.AddSharedProperty(
				this.GetID,
				(node.Name + ".Uncertain"),
				typeof(bool),
				null,
				null,
				null,
				false,
				false);

			this.SharedProperties.AddSharedProperty(
				this.GetID,
				(node.Name + ".Timestamp"),
				typeof(DateTime),
				null,
				null,
				null,
				false,
				false);


			if (node.BitCoding) {
				int noOfBits = 0;

				if (node.DataType == OpcDaNodeDataTypes.BOOLEAN8BIT)
					noOfBits = 8;
				else if (node.DataType == OpcDaNodeDataTypes.BOOLEAN16BIT)
					noOfBits = 16;
				else if (node.DataType == OpcDaNodeDataTypes.BOOLEAN32BIT)
					noOfBits = 32;

				for (int i = 0; i < noOfBits; i++) {
					SharedProperty mCommValueInt = this.SharedProperties.AddSharedProperty(
						this.GetID,
						(node.GetName() + ".Value<" + i.ToString() + ">"),
						node.GetTypeSending(),
						node.GetTypeReceiving(),
						SPHandler_NodeWriteRequest,
						null,
						false,
						false);
				}
			}
		}
	}

	/// <summary>
	/// Runs after the configuration loads: copies SPIDs where a shared property's internal name
	/// equals the node name, takes the driver flag from the stored property, rebuilds the
	/// name-to-ID map, and passes the server connection on to the node list.
	/// </summary>
	public override void AfterLoad() {
		base.AfterLoad();
		foreach (var node in this._Property_Nodes.Values) {
			SharedProperty commValue = this.SharedProperties.GetSharedPropertyByInternalName(node.Name);
			if (commValue != null) { node.SPID = commValue.SPID; }
		}

		this._DriverOn = this._Property_DriverOnOff;

		this.FillNodeIdMap();

		_Property_Nodes.ServerConnection = _Property_ServerConnection;
	}

	/// <summary>
	/// CleanUp runs on a background task, so base disposal does not wait for the client to close or
	/// the worker to stop.
	/// </summary>
	public override void Dispose() {
		System.Threading.Tasks.Task.Factory.StartNew(() => {
			this.CleanUp();
		});

		base.Dispose();
	}

	/// <summary>
	/// Cancels the shared token first, so the worker loop exits and no new events are queued. Then
	/// it detaches the handlers, closes the wrapper and stops the startup timer. Last, it waits up
	/// to about 500 ms, checking every 100 ms, for the worker to clear its working flag. Exceptions
	/// are only logged.
	/// </summary>
	private void CleanUp() {
		SimpleTrace.Info("Component CleanUp started: " + this.Name);
		Int32 TickCount = Environment.TickCount;
		this.CTS?.Cancel();
		try {
			if (this._OpcDaClient != null) {
				this._OpcDaClient.OnDebug -= this._opcDaClient_OnDebug;
				this._OpcDaClient.OnItemChanged -= this._opcDaClient_OnItemChanged;
				this._OpcDaClient.OnConnection -= this._opcDaClient_OnConnection;

				this._OpcDaClient.Close();
			}

			if (deactivateStartupPhaseTimer != null) {
				deactivateStartupPhaseTimer.Elapsed -= DeactivateStartupPhaseTimer_Elapsed;
				deactivateStartupPhaseTimer.Enabled = false;
				deactivateStartupPhaseTimer = null;
			}

			Int32 waitingTick = Environment.TickCount;
			while (_monitoredItemsChangedHandleThreadWorking && !TimeFunctions.IsTimeoutEllapsed(waitingTick, 500)) {
				Thread.Sleep(100);
			}
		} catch (Exception e) {
			SimpleTrace.Error("Component CleanUp Exception: " + this.Name + " -> " + e.Message);
		}
		SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", this.Name, Environment.TickCount - TickCount));
	}

	/// <summary>
	/// Forwards the wrapper's connection flag to the ConnectionState channel and logs the change to
	/// the Debug channel without tracing.
	/// </summary>
	private void _opcDaClient_OnConnection(ConnectionEventArgs Args) {
		_spOutConnectionState.SendValue(Args.Connected);
		this.PrintDebugMessage(string.Format("Connection state changed to <{0}>: {1}", Args.Connected, Args.Info), false);
	}

	/// <summary>
	/// Runs on the wrapper's event path: it only queues the event, and the publishing is done on
	/// the worker thread. Events that arrive during the startup phase carry the init delay.
	/// </summary>
	private void _opcDaClient_OnItemChanged(MonitoredItemChangedEventArgs Args) {

		if (this.CTS.IsCancellationRequested) { return; }

		var changedObject = new ChangedObjectData(Args);
		if (this._startupPhase) {
			changedObject.delay = this._spUpdateDelayOnInit;
		}
		this._eventsToHandle.Enqueue(changedObject);
	}

	/// <summary>
	/// The wrapper's VerboseOnly flag decides whether the message is also written to the error
	/// trace.
	/// </summary>
	private void _opcDaClient_OnDebug(DebugEventArgs Args) {
		this.PrintDebugMessage(Args.Message, Args.VerboseOnly);
	}


	/// <summary>
	/// Takes the driver flag from the stored property again, so a later
	/// SendValuesAfterAllComponentsAreTurnedOn sees the current setting.
	/// </summary>
	public override void TurnOn() {
		base.TurnOn();
		_DriverOn = this._Property_DriverOnOff;
	}

	public override void TurnOff() {
		System.Threading.Tasks.Task.Factory.StartNew(() => {
			this.CleanUp();
		});

		base.TurnOff();
	}

	public override void SimulationOff() {
		System.Threading.Tasks.Task.Factory.StartNew(() => {
			this.CleanUp();
		});

		base.SimulationOff();
	}

	/// <summary>
	/// The base class gets the first chance to handle the property. Only when it returns false is
	/// the property name dispatched to the matching handler here, and unknown names stay false.
	/// </summary>
	public override bool TriggerValue(String sInternalPropertyName, object value, ref String errorMessage) {
		bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

		if (!result) {
			if (sInternalPropertyName == "DriverOnOff")
				result = TriggerDriverOnOff(value, ref errorMessage);
			else if (sInternalPropertyName == "Nodes")
				result = TriggerNodelistChanged(value, ref errorMessage);
			else if (sInternalPropertyName == "ServerConnection")
				result = TriggerServerConnection(value, ref errorMessage);
			else if (sInternalPropertyName == "ReadOnInit")
				result = this.TriggerReadOnInit(value, ref errorMessage);
		}
		return result;
	}

	public bool TriggerReadOnInit(Object Value, ref String ErrorMessage) {
		Boolean result = false;
		try {
			this._Property_ReadOnInit = (Boolean)Value;
			result = true;
		} catch (Exception ex) {
			SimpleTrace.Error(ex.ToString());
			ErrorMessage = ex.Message;
		}
		return result;
	}

	/// <summary>
	/// Only stores the flag and updates _DriverOn; it neither starts nor stops the client. That
	/// happens through the DriverOnOff channel handler.
	/// </summary>
	public bool TriggerDriverOnOff(Object Value, ref String ErrorMessage) {
		Boolean result = false;
		try {
			this._Property_DriverOnOff = (Boolean)Value;
			this._DriverOn = _Property_DriverOnOff;
			result = true;
		} catch (Exception ex) {
			SimpleTrace.Error(ex.ToString());
			ErrorMessage = ex.Message;
		}
		return result;
	}

	private bool TriggerServerConnection(object Value, ref string ErrorMessage) {
		Boolean result = false;
		try {
			this._Property_ServerConnection = (ServerConnection)Value;
			this._Property_Nodes.ServerConnection = this._Property_ServerConnection;
			result = true;
		} catch (Exception ex) {
			SimpleTrace.Error(ex.ToString());
			ErrorMessage = ex.Message;
		}
		return result;
	}

	/// <summary>
	/// Under the output lock, the trimmer gets the new and current node lists and the write
	/// handler, and then the name map is rebuilt. Exceptions from the trim or the rebuild are
	/// swallowed, so the call still returns true and the server connection is still copied.
	/// </summary>
	private bool TriggerNodelistChanged(Object Value, ref String ErrorMessage) {
		Boolean result = false;
		try {
			var newNodes = (OpcDaClientNodeList)Value;

			lock (this.lockOutputList) {
				try {
					OpcDaClientNodeSharedPropertyCandidateListTrimmer.Trim(
						this.GetID,
						this.SharedProperties,
						SPHandler_NodeWriteRequest,
						newNodes,
						this._Property_Nodes,
						ComponentCommunicationFacade.Singleton);
					this.FillNodeIdMap();
				} catch { }
			}

			this._Property_Nodes.ServerConnection = newNodes.ServerConnection;
			result = true;
		} catch (Exception ex) {
			SimpleTrace.Error(ex.ToString());
			ErrorMessage = ex.Message;
		}
		return result;
	}

	/// <summary>
	/// A node name seen again is skipped, so the first node with that name wins. For a bit-coded
	/// node, every "name&lt;i&gt;" key points to the same node ID; e.g. an 8-bit node with ID 5
	/// adds "Pump&lt;0&gt;" to "Pump&lt;7&gt;", all mapped to "5".
	/// </summary>
	private void FillNodeIdMap() {
		this._NodeIdMap.Clear();

		foreach (var node in this._Property_Nodes.Values) {
			if (!this._NodeIdMap.ContainsKey(node.Name)) {
				this._NodeIdMap.Add(node.Name, node.ID.ToString());

				if (node.BitCoding) {
					int noOfBits = 0;
					if (node.DataType == OpcDaNodeDataTypes.BOOLEAN8BIT)
						noOfBits = 8;
					else if (node.DataType == OpcDaNodeDataTypes.BOOLEAN16BIT)
						noOfBits = 16;
					else if (node.DataType == OpcDaNodeDataTypes.BOOLEAN32BIT)
						noOfBits = 32;

					for (int i = 0; i < noOfBits; i++) {
						this._NodeIdMap.Add(node.Name + "<" + i.ToString() + ">", node.ID.ToString());
					}
				}
			}
		}
	}

	/// <summary>
	/// Only boolean-compatible values are acted on. An off-to-on change queues InitOpcDaClient. An
	/// on-to-off change reports the connection as false at once and queues CleanUp. A repeated
	/// value queues nothing, and the flag is updated after the work is queued.
	/// </summary>
	private void SPHandler_DriverOnOff(Object value, DateTime timestamp, SharedProperty sharedProperty) {
		try {
			if (SydefenValueChecker.IsBoolean(value)) {
				Boolean checkValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
				if (checkValue && !this._DriverOn) {
					this.RunDriverSwitch(() => {
						this.InitOpcDaClient();
					});
				} else if (!checkValue && this._DriverOn) {
					this._spOutConnectionState.SendValue(new DataPointBooleanValue(false));
					this.RunDriverSwitch(() => {
						this.CleanUp();
					});
				}
				this._DriverOn = checkValue;
			}
		} catch (Exception ex) {
			SimpleTrace.Error("OPCDA SPHandler_DriverOnOff() Exception: " + ex.Message);
		}
	}

	/// <summary>
	/// Ignores writes while the driver is off, before the client exists, or when the value is null.
	/// The node key is the channel name before ".Value": "Tank.Value" gives "Tank", and
	/// "Tank.Value&lt;3&gt;" gives "Tank" with suffix ".Value&lt;3&gt;", which marks a bit write.
	/// </summary>
	private void SPHandler_NodeWriteRequest(Object value, DateTime timestamp, SharedProperty sharedProperty) {
		if (!this._DriverOn || _OpcDaClient == null || value == null) { return; }

		lock (this.lockOutputList) {
			try {
				int valueIdx = sharedProperty.Name.LastIndexOf(".Value");
				string itemKeyName = sharedProperty.Name.Substring(0, valueIdx);
				string suffix = sharedProperty.Name.Substring(valueIdx, sharedProperty.Name.Length - valueIdx);
				bool isBitDecomposition = suffix.Contains("<") && suffix.Contains(">");
				if (this._NodeIdMap.ContainsKey(itemKeyName)) {
					var opcNode = this._Property_Nodes[this._NodeIdMap[itemKeyName]];
					// Nodes whose direction is READ are silently skipped.
					if (opcNode.DataDirection == OpcNodeDataDirection.WRITE || opcNode.DataDirection == OpcNodeDataDirection.READWRITE) { // only write allowed or read/write
						if (!isBitDecomposition) { // normal value
							object sendValue = Helper.ConvertValue(value, opcNode.DataType);
							// A null result from the conversion means the value type could not be
							// converted, and it is reported on the Debug channel instead of being
							// written.
							if (sendValue == null) {
								var message = string.Format("Can not Convert value <{0}> to send (only bool/numeric/string supported)", value);
								this.PrintDebugMessage(message, true);
							} else {
								this._OpcDaClient.WriteValue(opcNode.NodeIdString, sendValue);
							}
						} else if (SydefenValueChecker.IsBoolean(value)) { // bit decomposition
							var newValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
							var currentValue = this._OpcDaClient.ReadValue(opcNode.NodeIdString);
							object writeValue = null;
							if (currentValue != null) {
								writeValue = Helper.ConvertValue(currentValue, opcNode.DataType);
							}
							if (writeValue != null) {
								string itemname = sharedProperty.Name;
								// Takes the text between the last '<' and the last '>', e.g. "3"
								// from "Tank.Value<3>".
								string bitNoS = itemname.Substring(itemname.LastIndexOf('<') + 1, itemname.LastIndexOf('>') - itemname.LastIndexOf('<') - 1);
								byte bitNo = Convert.ToByte(bitNoS);
								switch (opcNode.DataType) {
									case OpcDaNodeDataTypes.BOOLEAN8BIT:
										byte byteValue = (byte)writeValue;
										// Clears the bit and sets it again only if the new value
										// is true. Example with a current value of 5 (0101):
										// writing false to bit 2 gives 5 & ~4 = 1, and writing
										// true to bit 1 gives 5 | 2 = 7.
										byteValue &= (byte)~(1 << bitNo);
										if (newValue) {
											byteValue |= (byte)(1 << bitNo);
										}
										this._OpcDaClient.WriteValue(opcNode.NodeIdString, byteValue);
										break;
									case OpcDaNodeDataTypes.BOOLEAN16BIT:
										ushort ushortValue = (UInt16)writeValue;
										ushortValue &= (UInt16)~(1 << bitNo);
										if (newValue) {
											ushortValue |= (UInt16)(1 << bitNo);
										}
										this._OpcDaClient.WriteValue(opcNode.NodeIdString, ushortValue);
										break;
									case OpcDaNodeDataTypes.BOOLEAN32BIT:
										UInt32 uintValue = (UInt32)writeValue;
										uintValue &= (UInt32)~(1 << bitNo);
										if (newValue) {
											uintValue |= (UInt32)(1 << bitNo);
										}
										this._OpcDaClient.WriteValue(opcNode.NodeIdString, uintValue);
										break;
									default:
										break;
								}
							}
						}
					}
				} else {
					SimpleTrace.Error("OPC DA Client: can not find SP channel " + sharedProperty.Name);
				}
			} catch (Exception ex) {
				string message = "NodeWriteRequest Error: " + ex.Message;
				if (ex.InnerException != null) {
					message += " -> Inner Exception = " + ex.InnerException.Message;
				}
				this.PrintDebugMessage(message, true);
			}
		}
	}

	/// <summary>
	/// Subscribes only the nodes that have at least one channel with a positive NETID. It then
	/// replaces the event queue and token, so entries left from a previous run are dropped, and
	/// creates the wrapper. Handlers are attached before Init, so events that Init raises already
	/// reach them. The Init result is published as the connection state. Finally it restarts the 60
	/// s startup phase and starts a new worker thread bound to the new token.
	/// </summary>
	private void InitOpcDaClient() {
		SimpleTrace.Info("Component Init started: " + this.Name);
		Int32 TickCount = Environment.TickCount;
		try {
			Dictionary<int, OpcNode> selectedNodes = new Dictionary<int, OpcNode>();
			foreach (OpcDaClientNode node in this._Property_Nodes.Values) {
				if (this.CheckIsNodeUsed(node)) {
					selectedNodes.Add(node.ID, node);
				}
			}

			this._eventsToHandle = new ConcurrentQueue<ChangedObjectData>();
			this.CTS = new CancellationTokenSource();
			this._OpcDaClient = new OpcClientWrapper(OpcClientWrapper.OpcType.DA, OpcClientWrapper.OpcImplementation.COM, this._Property_ServerConnection, this.CTS.Token);

			this._OpcDaClient.OnDebug += this._opcDaClient_OnDebug;
			this._OpcDaClient.OnItemChanged += this._opcDaClient_OnItemChanged;
			this._OpcDaClient.OnConnection += this._opcDaClient_OnConnection;

			var cs = new OpcClientSettings {
				ConnectionCheckIntervalS = 10
			};
			var isConnectionOk = this._OpcDaClient.Init(selectedNodes, cs, this._Property_ReadOnInit);
			this._spOutConnectionState.SendValue(isConnectionOk);

			this._startupPhase = true;

			// A single-shot timer (AutoReset false) that ends the startup phase after 60000 ms;
			// CleanUp disables it.
			deactivateStartupPhaseTimer = new System.Timers.Timer {
				AutoReset = false,
				Enabled = true,
				Interval = 60000
			};
			deactivateStartupPhaseTimer.Elapsed += DeactivateStartupPhaseTimer_Elapsed;

			_monitoredItemsChangedHandleThread = new Thread(() => monitoredItemsChangedHandleThreadFunction(this.CTS.Token));
			_monitoredItemsChangedHandleThread.Priority = ThreadPriority.Lowest;
			_monitoredItemsChangedHandleThread.Start();
		} catch (Exception e) {
			SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + e.Message);
		}
		SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", this.Name, Environment.TickCount - TickCount));
	}

	/// <summary>
	/// Returns true on the first channel of the node with a positive NETID. The seven fixed
	/// channels are checked first, then the bit channels of a bit-coded node, and false means the
	/// node is left out of the subscription.
	/// </summary>
	private bool CheckIsNodeUsed(OpcDaClientNode node) {
		SharedProperty sp;
		sp = this.SharedProperties.GetSharedPropertyByInternalName(node.Name + ".Value");

		if ((sp != null) && (sp.NETID > 0)) {
			return true;
		}

		sp = this.SharedProperties.GetSharedPropertyByInternalName(node.Name + ".Bad");

		if ((sp != null) && (sp.NETID > 0)) {
			return true;
		}

		sp = this.SharedProperties.GetSharedPropertyByInternalName(node.Name + ".Good");

		if ((sp != null) && (sp.NETID > 0)) {
			return true;
		}

		sp = this.SharedProperties.GetSharedPropertyByInternalName(node.Name + ".Timestamp");

		if ((sp != null) && (sp.NETID > 0)) {
			return true;
		}

		sp = this.SharedProperties.GetSharedPropertyByInternalName(node.Name + ".StatusInfo");

		if ((sp != null) && (sp.NETID > 0)) {
			return true;
		}

		sp = this.SharedProperties.GetSharedPropertyByInternalName(node.Name + ".StatusString");

		if ((sp != null) && (sp.NETID > 0)) {
			return true;
		}

		sp = this.SharedProperties.GetSharedPropertyByInternalName(node.Name + ".Uncertain");

		if ((sp != null) && (sp.NETID > 0)) {
			return true;
		}

		if (node.BitCoding) {
			int noOfBits = 0;
			if (node.DataType == OpcDaNodeDataTypes.BOOLEAN8BIT)
				noOfBits = 8;
			else if (node.DataType == OpcDaNodeDataTypes.BOOLEAN16BIT)
				noOfBits = 16;
			else if (node.DataType == OpcDaNodeDataTypes.BOOLEAN32BIT)
				noOfBits = 32;

			for (int i = 0; i < noOfBits; i++) {
				sp = this.SharedProperties.GetSharedPropertyByInternalName(node.GetName() + ".Value<" + i.ToString() + ">");
				if ((sp != null) && (sp.NETID > 0)) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Drains the queue until it is empty, then sleeps 50 ms and checks the token again. A pending
	/// event's delay is slept only if handling it actually published something. Exceptions are
	/// swallowed so the loop keeps running, and the working flag is cleared once the token is
	/// cancelled.
	/// </summary>
	private void monitoredItemsChangedHandleThreadFunction(CancellationToken token) {
		this._monitoredItemsChangedHandleThreadWorking = true;
		while (!token.IsCancellationRequested) {
			try {
				while (this._eventsToHandle.Count > 0) {
					if (this._eventsToHandle.TryDequeue(out ChangedObjectData l)) {
						bool hasUsed = this.HandleObjectChange(l.data);
						if (hasUsed) {
							if (l.delay > 0) {
								System.Threading.Thread.Sleep(l.delay);
							}
						}
					} else {
						// TryDequeue can fail even after Count was positive, so the loop waits 20
						// ms and tries again.
						System.Threading.Thread.Sleep(20);
					}
				}
			} catch { }
			System.Threading.Thread.Sleep(50);
		}
		this._monitoredItemsChangedHandleThreadWorking = false;
	}

	private void DeactivateStartupPhaseTimer_Elapsed(Object sender, System.Timers.ElapsedEventArgs e) {
		this._startupPhase = false;
	}

	/// <summary>
	/// Every message goes to the Debug channel; with trace set, it is also logged as an error.
	/// </summary>
	private void PrintDebugMessage(string message, bool trace) {
		this._SPOutDebug.SendValue(message);
		if (trace) {
			SimpleTrace.Error("OPC-DA-Client: " + message);
		}
	}

	/// <summary>
	/// Publishes one event to each channel of the node that has a positive NETID and returns
	/// whether any channel was sent. node.Value is updated at the end and serves as the previous
	/// value for the bit comparison on the next event.
	/// </summary>
	private bool HandleObjectChange(MonitoredItemChangedEventArgs e) {
		bool hasUsed = false;
		try {
			if (e.Node != null) {
				if (e.Node is OpcDaClientNode) {
					var node = (OpcDaClientNode)e.Node;

					var curStatusInfo = e.StatusInfo;
					SharedProperty mProp = GetSharedPropertyByInternalName(node.Name + ".StatusInfo");
					if ((mProp != null) && (mProp.NETID > 0)) {
						hasUsed = true;
						mProp.SendValue((byte)curStatusInfo);
					}

					mProp = GetSharedPropertyByInternalName(node.Name + ".Value");
					if ((mProp != null) && (mProp.NETID > 0)) {
						hasUsed = true;
						mProp.SendValue(e.Value);
					}

					bool curGoodStatus = e.HasGoodStatus;
					bool curBadStatus = e.HasBadStatus;
					bool curUncertainStatus = e.HasUncertainStatus;
					string curQualityString = e.QualityString;

					mProp = GetSharedPropertyByInternalName(node.Name + ".Bad");
					if ((mProp != null) && (mProp.NETID > 0)) {
						hasUsed = true;
						mProp.SendValue(curBadStatus);
					}

					mProp = GetSharedPropertyByInternalName(node.Name + ".Good");
					if ((mProp != null) && (mProp.NETID > 0)) {
						hasUsed = true;
						mProp.SendValue(curGoodStatus);
					}

					mProp = GetSharedPropertyByInternalName(node.Name + ".Uncertain");
					if ((mProp != null) && (mProp.NETID > 0)) {
						hasUsed = true;
						mProp.SendValue(curUncertainStatus);
					}

					mProp = GetSharedPropertyByInternalName(node.Name + ".StatusString");
					if ((mProp != null) && (mProp.NETID > 0)) {
						hasUsed = true;
						mProp.SendValue(curQualityString);
					}

					mProp = SharedProperties.GetSharedPropertyByInternalName(node.Name + ".Timestamp");
					if ((mProp != null) && (mProp.NETID > 0)) {
						hasUsed = true;
						mProp.SendValue(e.ServerTimestamp);
					}

					if (node.BitCoding) {
						int noOfBits = 0;
						if (node.DataType == OpcDaNodeDataTypes.BOOLEAN8BIT)
							noOfBits = 8;
						else if (node.DataType == OpcDaNodeDataTypes.BOOLEAN16BIT)
							noOfBits = 16;
						else if (node.DataType == OpcDaNodeDataTypes.BOOLEAN32BIT)
							noOfBits = 32;

						ulong newValue = 0;
						ulong oldValue = 0;

						try {
							// Convert.ToUInt64 on a null object returns 0, so on the first event
							// the old value counts as 0; the node.Value null check below still
							// forces every bit to be sent.
							newValue = Convert.ToUInt64(e.Value);
							oldValue = Convert.ToUInt64(node.Value);

							for (int i = 0; i < noOfBits; i++) {
								bool oldBit = false;
								bool newBit = false;
								if ((oldValue & (ulong)(0x01 << i)) > 0)
									oldBit = true;
								if ((newValue & (ulong)(0x01 << i)) > 0)
									newBit = true;

								// Only bits that changed are published after the first event.
								// Example: old 5 (101) and new 4 (100) send only bit 0, as false.
								if ((node.Value == null) || (oldBit != newBit)) {
									SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + ".Value<" + i.ToString() + ">");
									if ((sp != null) && (sp.NETID > 0)) {
										hasUsed = true;
										sp.SendValue(newBit);
									}
								}
							}
						} catch (Exception) {
							string m = "Error converting value for bit decomposer";
							this.PrintDebugMessage(m, true);
						}
					}


					// Stored even when bit conversion failed, so the next comparison uses this
					// value.
					node.Value = e.Value;
				}
			}
		} catch (Exception ex) {
			string message = "ItemChanged Event: " + ex.Message;
			this.PrintDebugMessage(message, true);
		}
		return hasUsed;
	}

	private void RuntimeValues_Load() {
	}

	private void RuntimeValues_Save() {
	}

	public override bool IsConnection() {
		return true;
	}
}
