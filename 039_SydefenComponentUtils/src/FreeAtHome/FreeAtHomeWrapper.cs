/*
 * Polls a REST configuration endpoint and keeps a websocket open to the same server, turning both
 * into events for subscribers. Init runs one Update, which fetches and parses the structure. When
 * asked, Init also opens the websocket and starts a 10-second keep-alive timer, and it can start a
 * periodic update timer. Update raises OnConnection only when REST reachability changes, and
 * raises OnState after every successful fetch. The keep-alive timer and the close handler replace
 * a dead socket through RefreshWebsocket, and the open handler fetches the structure again. Close
 * sets the stop flag first, then stops the timers and detaches the socket.
 */
using Sydefen.ComponentUtils.FreeAtHome.WebsocketEvent;
using Sydefen.ComponentUtils.FreeAtHome.Structure;
using Sydefen.Definitions;
using Sydefen.Definitions.FreeAtHome;
using System;
using System.Timers;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace Sydefen.ComponentUtils.FreeAtHome
{
	public delegate void WebsocketErrorDelegate(WebsocketErrorEventArgs args);
	public delegate void WebSocketMessageDelegate(WebSocketMessageEventArgs args);
	public delegate void DebugDelegate(DebugEventArgs args);
	public delegate void ConnectionDelegate(ConnectionEventArgs args);
	public delegate void WebsocketConnectionDelegate(WebsocketConnectionEventArgs args);
	public delegate void StateUpdateDelegate(StateUpdateEventArgs args);

	/// <summary>
	/// Carries the structure parsed by a successful REST fetch to OnState subscribers.
	/// </summary>
	public class StateUpdateEventArgs : EventArgs
	{
		public Structure.Structure Structure;
	}


	public class FreeAtHomeWrapper
	{
		#region Public Events
		public event WebsocketErrorDelegate OnWebSocketError;
		public event WebSocketMessageDelegate OnWebSocketMessage;
		public event DebugDelegate OnDebug;
		public event ConnectionDelegate OnConnection;
		public event WebsocketConnectionDelegate OnWebsocketConnection;
		public event StateUpdateDelegate OnState;
		#endregion

		#region Private Attributes
		private ConnectionConfig Connection;
		private WebSocketSharp.WebSocket WebSocket;
		/// <summary>
		/// Null means no result is known yet, so the first Update counts as a change (null != true)
		/// and always raises OnConnection.
		/// </summary>
		private bool? _RestApiConnected = null;
		/// <summary>
		/// Null means unknown, so the first open raises Connected=true and the first close is
		/// treated as the loss of a live socket.
		/// </summary>
		private bool? _websocketConnected = null;
		private Timer KeepAliveTimer;
		private Timer _UpdateTimer;
		/// <summary>
		/// Set by Close and cleared by Init, it stops the update timer from restarting and the
		/// keep-alive tick from checking the socket.
		/// </summary>
		private bool _StopRequested = false;
		/// <summary>
		/// Set while a replacement socket is built, so that an overlapping call from the keep-alive
		/// timer or the close handler returns early.
		/// </summary>
		private bool RefreshWebsocketInProgress = false;
		/// <summary>
		/// Set when the close handler starts one reconnect and cleared on open or when it gives up,
		/// so a second close before any open reports the socket as disconnected.
		/// </summary>
		private bool Websocket_TryReconnectInitiated = false;
		#endregion

		public FreeAtHomeWrapper(ConnectionConfig connection)
		{
			this.Connection = connection;
		}


		/// <summary>
		/// Serializes Update, which can run from Init, the update timer and the websocket open
		/// handler.
		/// </summary>
		private object UpdateLock = new object();

		/// <summary>
		/// Returns true only when the REST fetch succeeded and, if websockets were requested, a
		/// socket object was created. The response output is always empty. The updateInterval is in
		/// seconds, and null starts no timer.
		/// </summary>
		public bool Init(bool initWebsockets, out string response, out string error, int? updateInterval = null)
		{
			this._StopRequested = false;
			this.RefreshWebsocketInProgress = false;

			error = response = "";

			bool ret = true;
			try
			{
				// Update also stores this field itself; here it guarantees a value for the .Value
				// read below.
				this._RestApiConnected = this.Update(out error);

				if (initWebsockets)
				{
					// The socket is non-null even when the connection later fails, so ret reflects
					// only that the object was created.
					this.WebSocket = this.GetAndConnectWebsocket("Init");
					ret = this.WebSocket != null;
					this.KeepAliveTimer = new Timer();
					// 10000 ms: the websocket's IsAlive is checked every 10 seconds.
					this.KeepAliveTimer.Interval = 10000;
					this.KeepAliveTimer.Elapsed += this.KeepAliveTimer_Elapsed;
					this.KeepAliveTimer.Start();
				}

				if (!this._RestApiConnected.Value)
					ret = false;

				if (updateInterval.HasValue)
				{
					this.StartUpdateTimer(updateInterval.Value);
				}
			}
			catch (Exception e)
			{
				ret = false;
				// The exception text is appended to any REST error, e.g. " StatusCode=Unauthorized
				// / Exception: ...".
				error = error + " / Exception: " + e.Message;
			}

			return ret;
		}

		/// <summary>
		/// Replaces any running timer. The interval is in seconds: 30 becomes 30000 ms, and a value
		/// of 0 or less leaves no timer.
		/// </summary>
		private void StartUpdateTimer(int updateInterval)
		{
			if (this._UpdateTimer != null)
				this.StopUpdateTimer();

			if (updateInterval > 0)
			{
				this._UpdateTimer = new Timer();
				this._UpdateTimer.Interval = updateInterval * 1000d;
				this._UpdateTimer.Elapsed += this._UpdateTimer_Elapsed;
				this._UpdateTimer.Start();
			}
		}

		private void StopUpdateTimer()
		{
			if (this._UpdateTimer != null)
			{
				this._UpdateTimer.Elapsed -= this._UpdateTimer_Elapsed;
				this._UpdateTimer.Stop();
				this._UpdateTimer.Dispose();
				this._UpdateTimer = null;
			}
		}

		/// <summary>
		/// The timer is stopped during the fetch so a slow REST call never overlaps the next tick,
		/// and the interval counts from the end of each update. After Close it is not restarted.
		/// </summary>
		private void _UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			_UpdateTimer.Stop();
			this.Update(out _);
			if (!this._StopRequested)
				_UpdateTimer.Start();
		}

		/// <summary>
		/// Returns whether the structure could be fetched and parsed, and false when anything
		/// inside throws. OnState fires on every success, not just on changes.
		/// </summary>
		private bool Update(out string error)
		{
			error = "";
			bool ret = false;

			lock (this.UpdateLock)
			{
				try
				{
					ret = GetStructure(out string response, out Structure.Structure structure, out error, out HttpStatusCode statusCode);

					// E.g. previous null and ret true gives changed = true; true followed by true
					// gives no event.
					bool changed = this._RestApiConnected != ret;
					this._RestApiConnected = ret;
					if (changed)
					{
						this.OnDebug?.Invoke(new DebugEventArgs { message = String.Format("REST-State changed - GetStructure() result was <{0}> (code={1}{2}{3})", ret, statusCode, String.IsNullOrEmpty(error) ? "" : ", error=", error), verbose = true });
						// A change in REST state checks the websocket at once instead of waiting
						// up to 10 s for the keep-alive tick.
						this.CheckAllWebsockets();
						this.OnConnection?.Invoke(new ConnectionEventArgs { Connected = ret });
					}

					if (ret)
					{
						this.OnState?.Invoke(new StateUpdateEventArgs { Structure = structure });
					}
					else
						error += String.Format(" StatusCode={0}", statusCode);
				}
				catch { }
			}
			return ret;

		}

		private WebSocketSharp.WebSocket GetAndConnectWebsocket(string caller)
		{
			string error = "";
			WebSocketSharp.WebSocket webSocket = null;

			string url = "ws://" + this.Connection.Server + "/fhapi/v1/api/ws";
			if (this.Connection.UseSecureconnection)
				url = url.Replace("ws://", "wss://");

			if (url.Contains("https://"))
				url = url.Replace("https://", "");

			if (url.Contains("http://"))
				url = url.Replace("http://", "");

			try
			{
				webSocket = new WebSocketSharp.WebSocket(url);
				webSocket.OnMessage += this._wss_OnMessage;
				webSocket.OnError += this._wss_OnError;
				webSocket.OnOpen += this._wss_OnOpen;
				webSocket.OnClose += this._wss_OnClose;
				// The third argument is WebSocketSharp's preAuth flag, which sends the Basic
				// credentials with the first handshake request.
				webSocket.SetCredentials(this.Connection.User, this.Connection.Password, true);
				if (webSocket.IsSecure)
				{
					// Accepts the server certificate only when .NET reports no SSL policy errors.
					webSocket.SslConfiguration.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) =>
					{

						return sslPolicyErrors == SslPolicyErrors.None;
					};

					webSocket.SslConfiguration.EnabledSslProtocols = 
						System.Security.Authentication.SslProtocols.Tls11
						| System.Security.Authentication.SslProtocols.Tls12;

				}
				// Connection.Timeout is read as seconds here, which matches the
				// seconds-to-milliseconds conversion in Functions.
				webSocket.WaitTime = TimeSpan.FromSeconds(this.Connection.Timeout);
				webSocket.Connect();
				error = "Connect initiated.";
			}
			catch (Exception e)
			{
				error = "Error opening web socket: " + e.Message;
			}

			this.OnDebug?.Invoke(new DebugEventArgs { message = caller + " -> GetAndConnectWebsocket(): " + error, verbose = true });

			return webSocket;
		}

		/// <summary>
		/// Runs on a thread-pool thread every 10 s until Close sets the stop flag.
		/// </summary>
		private void KeepAliveTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (!this._StopRequested)
			{
				this.CheckAllWebsockets();
			}
		}

		/// <summary>
		/// Acts only when a socket exists and WebSocketSharp reports it is not alive; a null socket
		/// (websockets not initialised) is left alone.
		/// </summary>
		private void CheckAllWebsockets()
		{
			if (this.WebSocket != null)
			{
				if (!this.WebSocket.IsAlive)
				{
					this.OnDebug?.Invoke(new DebugEventArgs { message = "WebSocket KeepAliveTimer_Elapsed - WebSocket is not alive. Trying to reastablish...", verbose = true });
					this.RefreshWebsocket("CheckAllWebsockets(notAlive)");
				}
			}
		}

		/// <summary>
		/// The new socket is created before the old one is touched, so a failed creation keeps the
		/// old socket. The old socket's handlers are removed so its later events no longer reach
		/// this wrapper.
		/// </summary>
		private void RefreshWebsocket(string caller)
		{
			if (this.RefreshWebsocketInProgress)
				return;

			this.RefreshWebsocketInProgress = true;

			try
			{
				WebSocket ws = this.GetAndConnectWebsocket(caller);
				if (ws != null)
				{
					
					if (this.WebSocket != null)
					{
						this.WebSocket.OnMessage -= this._wss_OnMessage;
						this.WebSocket.OnError -= this._wss_OnError;
						this.WebSocket.OnOpen -= this._wss_OnOpen;
						this.WebSocket.OnClose -= this._wss_OnClose;
					}

					this.WebSocket = ws;
				}
			}
			catch
			{ }

			// Cleared after the try/catch so a failed attempt does not block every later refresh.
			this.RefreshWebsocketInProgress = false;
		}

		/// <summary>
		/// The stop flag is set first so timer callbacks already running do not restart work.
		/// Handlers are detached before CloseAsync, so the resulting close event does not trigger a
		/// reconnect.
		/// </summary>
		public void Close()
		{
			this._StopRequested = true;
			this.StopUpdateTimer();

			if (this.KeepAliveTimer != null)
			{
				this.KeepAliveTimer.Elapsed -= this.KeepAliveTimer_Elapsed;
				this.KeepAliveTimer.Stop();
				this.KeepAliveTimer = null;
			}

			if (this.WebSocket != null)
			{
				this.WebSocket.OnMessage -= this._wss_OnMessage;
				this.WebSocket.OnError -= this._wss_OnError;
				this.WebSocket.OnOpen -= this._wss_OnOpen;
				this.WebSocket.OnClose -= this._wss_OnClose;

				if (this.WebSocket != null && this.WebSocket.IsAlive)
				{
					this.WebSocket.CloseAsync(WebSocketSharp.CloseStatusCode.Normal, "Application closed");
				}
			}
		}

		/// <summary>
		/// Acts only while the socket is believed connected or unknown. One reconnect is attempted
		/// when REST answers. If that new socket also closes before opening, the flag sends it to
		/// the else branch and subscribers get Connected=false. Because of short-circuiting,
		/// GetStructure runs only when no reconnect is pending.
		/// </summary>
		private void _wss_OnClose(object sender, CloseEventArgs e)
		{
			try
			{
				WebSocketSharp.WebSocket webSocket = (WebSocketSharp.WebSocket)sender;
				this.OnDebug?.Invoke(new DebugEventArgs { message = string.Format("WebSocket closed. / Reason = {0} / Code={1}", e.Reason, e.Code), verbose = true });

				if (!this._websocketConnected.HasValue || this._websocketConnected.Value == true)
				{
					// Try to reconnect - It will be indicated as ok because the websocket_onopen will be called as well on reconnect;
					if (!this.Websocket_TryReconnectInitiated && this.GetStructure(out string response, out Structure.Structure structure, out string error, out HttpStatusCode statusCode))
					{
						this.Websocket_TryReconnectInitiated = true;
						this.RefreshWebsocket("_wss_OnClose");
					}
					else
					{
						this._websocketConnected = false;
						this.Websocket_TryReconnectInitiated = false;
						this.OnWebsocketConnection?.Invoke(new WebsocketConnectionEventArgs { Connected = false });
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Clears the reconnect flag and raises Connected=true only on a transition from unknown or
		/// false. It then refreshes the full structure, so values missed while disconnected reach
		/// OnState.
		/// </summary>
		private void _wss_OnOpen(object sender, EventArgs e)
		{
			try
			{
				this.Websocket_TryReconnectInitiated = false;
				WebSocketSharp.WebSocket webSocket = (WebSocketSharp.WebSocket)sender;
				this.OnDebug?.Invoke(new DebugEventArgs { message = "WebSocket opened.", verbose = true });

				if (!this._websocketConnected.HasValue || this._websocketConnected.Value == false)
				{
					this.OnWebsocketConnection?.Invoke(new WebsocketConnectionEventArgs { Connected = true });
				}

				this._websocketConnected = true;

				// Fetch full structure ones to initialize values correctly
				this.Update(out _);

			}
			catch { }
		}

		/// <summary>
		/// Forwards both the raw text and the parsed event. eventData is null when the message is
		/// not a JSON object.
		/// </summary>
		private void _wss_OnMessage(object sender, MessageEventArgs e)
		{
			try
			{
				WebSocketSharp.WebSocket webSocket = (WebSocketSharp.WebSocket)sender;

				this.OnWebSocketMessage?.Invoke(new WebSocketMessageEventArgs
				{
					message = e.Data,
					eventData = WebsocketEvent.WebsocketEvent.Parse(e.Data)
				});

			}
			catch { }
		}

		private void _wss_OnError(object sender, WebSocketSharp.ErrorEventArgs e)
		{
			try
			{
				WebSocketSharp.WebSocket webSocket = (WebSocketSharp.WebSocket)sender;

				this.OnWebSocketError?.Invoke(new WebsocketErrorEventArgs
				{
					error = e.Message
				});
			}
			catch { }
		}

		/// <summary>
		/// Passes the stored connection settings to the static helper, without locking or changing
		/// connection state.
		/// </summary>
		public bool GetStructure(out string response, out Structure.Structure structure, out string error, out HttpStatusCode statusCode)
		{
			return Functions.GetStructure(this.Connection, out response, out structure, out error, out statusCode);
		}

		public bool SetDatapoint(string syssappId, string deviceId, string channelId, string datapointId, string value, out string response, out string error, out HttpStatusCode statusCode)
		{
			return Functions.SetDatapoint(this.Connection, syssappId, deviceId, channelId, datapointId, value, out response, out error, out statusCode);
		}

	}
}
