/*
 * Adapts an OPC DA XML server connection to the IOpcClient interface by wrapping an
 * OpcDaClient_OpcLabs instance. Init builds an OpcLabs ServerDescriptor from the connection's
 * location and, when credentials are enabled, a NetworkSecurity. It then creates the inner client,
 * relays that client's debug, connection and item-changed events through private handlers to this
 * class's own events, and passes the subscription settings on to the inner Init. All other calls
 * go to the inner client. That client is null before Init and after Close, and in that state the
 * calls do nothing, return false or return null.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.OpcDaXmlClient;
using System.Collections.Generic;
using System.Security;
using System.Timers;


namespace Sydefen.ComponentUtils.OPC
{
	public class OpcDaXmlClient_OpcLabs : IOpcClient
	{
		/// <summary>
		/// Inner client created by Init; every public call checks it for null before using it.
		/// </summary>
		private OpcDaClient_OpcLabs					_opcDaXmlClient;
		private OpcDaXmlServerConnection Connection;

			public	event	DebugEventReceivedDelegate	OnDebug;
			public	event	ConnectionEventReceivedDelegate	OnConnection;
			public	event	MonitoredItemChangedDelegate	OnItemChanged;

		public OpcDaXmlClient_OpcLabs(OpcDaXmlServerConnection connection)
		{
			Connection = connection;
		}

		public bool		Init(Dictionary<int, Sydefen.Definitions.OPC.OpcNode> nodesToSubscribe, bool readOnInit = false, int timeoutS = 2, int retryIntervalS = 2, bool performSubscriptionPerObject = false)
		{
			// Stays false if anything below throws, because the catch swallows the exception, so
			// callers only see the false result.
			bool		ret = false;

			try
			{
				OpcLabs.EasyOpc.ServerDescriptor serverDescriptor = null;

				if (Connection.UseCredentials )
				{
					OpcLabs.BaseLib.Security.NetworkSecurity networkSecurity;
					// Only a non-empty Domain is passed to NetworkSecurity; otherwise the
					// two-argument form without a domain is used.
					if (Connection.Domain != "")
					{
						 networkSecurity = new OpcLabs.BaseLib.Security.NetworkSecurity(Connection.User, Connection.Password, Connection.Domain);
					}
					else
					{
						 networkSecurity = new OpcLabs.BaseLib.Security.NetworkSecurity(Connection.User, Connection.Password);
					}
					serverDescriptor = new OpcLabs.EasyOpc.ServerDescriptor(Connection.Location, networkSecurity);
				}else
				{
					serverDescriptor = new OpcLabs.EasyOpc.ServerDescriptor(Connection.Location);
				}

				_opcDaXmlClient = new OpcDaClient_OpcLabs(serverDescriptor);


				// Handlers are attached before the inner Init so that events raised during that
				// call already reach this class's subscribers.
				_opcDaXmlClient.OnConnection += this.daClient_OnConnection;
				_opcDaXmlClient.OnItemChanged += this.daClient_OnItemChanged;
				_opcDaXmlClient.OnDebug += daClient_OnDebug;

				ret = _opcDaXmlClient.Init(nodesToSubscribe, readOnInit, timeoutS, retryIntervalS, performSubscriptionPerObject);

			}
			catch
			{

			}
			return ret;
		}

		public void Close()
		{
			if( _opcDaXmlClient != null)
			{
				_opcDaXmlClient.OnConnection -= OnConnection;
				_opcDaXmlClient.OnItemChanged -= OnItemChanged;
				_opcDaXmlClient.OnDebug -= OnDebug;

				_opcDaXmlClient.Close();
				// Clearing the reference returns the wrapper to its pre-Init state, and a later
				// Init builds a new inner client.
				_opcDaXmlClient = null;
			}
		}

		public bool CheckConnection(bool tryReinit)
		{
			bool ret = false;
			if( _opcDaXmlClient != null)
			{
				ret = _opcDaXmlClient.CheckConnection(tryReinit);
			}
			return ret;
		}							

		public void WriteValue(string expandedNodeIdString, object valueToSend)
		{
			if(_opcDaXmlClient != null)
			{
				_opcDaXmlClient.WriteValue(expandedNodeIdString, valueToSend);
			}
		}

		public object ReadValue(string expandedNodeIdString)
		{
			object ret = null;
			if(_opcDaXmlClient != null)
			{
				ret = _opcDaXmlClient.ReadValue(expandedNodeIdString);
			}
			return ret;
		}

		/// <summary>
		/// Relays the event unchanged; the null-conditional invoke does nothing when no one has
		/// subscribed.
		/// </summary>
		private void daClient_OnDebug(DebugEventArgs Args)
		{
			OnDebug?.Invoke(Args);
		}

		private void daClient_OnItemChanged(MonitoredItemChangedEventArgs Args)
		{
			OnItemChanged?.Invoke(Args);
		}

		private void daClient_OnConnection(ConnectionEventArgs Args)
		{
			OnConnection?.Invoke(Args);
		}

	}

}
