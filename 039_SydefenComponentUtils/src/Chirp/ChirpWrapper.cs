/*
 * Wraps one Chirp server connection in two channels: an MQTT integration that delivers uplink, ACK
 * and other device events, and REST calls through Functions that fetch organizations,
 * applications, devices, gateways and gateway statistics. Init starts two timers. A one-second
 * timer resends confirmed downlinks that have not been acknowledged. A one-minute timer polls the
 * REST API, fetches a new token after a 401, raises device and gateway data events and rebuilds
 * the MQTT integration when it reports disconnected. The MQTT and REST states live in two nullable
 * flags, and OnConnection reports both whenever either changes.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Chirp;
using Sydefen.ComponentUtils.Chirp;
using System;
using System.Collections.Generic;
using System.Timers;
using System.Net;
using Sydefen.ComponentUtils.Chirp.OrganizationsResponse;
using Sydefen.ComponentUtils.Chirp.ApplicationsResponse;
using Sydefen.ComponentUtils.Chirp.GatewayStatisticsResponse;
using Newtonsoft.Json.Linq;

namespace Sydefen.ComponentUtils.Chirp
{
	public class ChirpWrapper
	{
		private int lastHour = -1;
		/// <summary>
		/// Shared connection settings, passed to every Functions call and to the MQTT integration;
		/// GetToken writes the refreshed token into it.
		/// </summary>
		private Connection Connection;
		private IChirpIntegration _chirpIntegration;
		/// <summary>
		/// Null until the first MQTT connection event, so that event always counts as a change; the
		/// rebuild check in PerformMinuteTask fires only on an explicit false, never on null.
		/// </summary>
		private bool? ConnectedEventSystem;
		/// <summary>
		/// Null until the first minute task finishes, so the first poll always raises OnConnection.
		/// </summary>
		private bool? ConnectedApi;
		private System.Timers.Timer MinuteTimer;
		private System.Timers.Timer SecondTimer;
		/// <summary>
		/// Set by Close and cleared by Init; volatile because timer callbacks read it on
		/// thread-pool threads.
		/// </summary>
		private volatile bool _stopRequested = false;
		/// <summary>
		/// Kept so PerformMinuteTask can rebuild the MQTT integration with the same list.
		/// </summary>
		private ChirpDeviceList _deviceList;
		/// <summary>
		/// Confirmed downlinks still waiting for an ACK; every access locks this list, and
		/// PerformSecondTask refills it in place, so the lock object stays the same after each
		/// pass.
		/// </summary>
		private List<MessageData> SendMessagesWaitingForAck = new List<MessageData>();

		public event ChirpDebugEventDelegate OnDebug;

		public event ChirpConnectionEventDelegate OnConnection;

		public event ChirpGatewayDataEventDelegate OnGatewayInfo;

		public event ChirpDeviceDataEventDelegate OnDeviceInfo;

		public event ChirpDeviceMessageEventDelegate OnDeviceMessage;


		/// <summary>
		/// Only subscribes to the integration's events; the integration's Init and both timers
		/// start in Init.
		/// </summary>
		public ChirpWrapper(Definitions.Chirp.Connection connection)
		{
			Connection = connection;
			_chirpIntegration = new ChirpIntegrationMqtt(Connection);
			_chirpIntegration.OnConnection += new ChirpEventSystemConnectionEventDelegate(_chirpIntegration_OnConnection);
			_chirpIntegration.OnDebug += new ChirpDebugEventDelegate(_chirpIntegration_OnDebug);
			_chirpIntegration.OnDeviceEvent += new ChirpDeviceMessageEventDelegate(_chirpIntegration_OnDeviceMessage);
		}

		/// <summary>
		/// Returns the MQTT integration's Init result, not the REST state. The first minute task
		/// runs on the calling thread before returning, so OnDeviceInfo, OnGatewayInfo and
		/// OnConnection can fire before Init returns.
		/// </summary>
		public bool Init(ChirpDeviceList deviceList)
		{
			_stopRequested = false;
			_deviceList = deviceList;
			bool Retval = _chirpIntegration.Init(deviceList);
			StartSecondTimer();
			StartMinuteTimer();
			PerformMinuteTask();
			return Retval;
		}

		/// <summary>
		/// Dispatches on the sixth '/'-separated topic segment. 'up' goes to OnDeviceMessage
		/// unchanged and 'ack' settles a queued confirmed downlink. Anything else, including a
		/// topic with fewer than six segments, only becomes a verbose debug message.
		/// </summary>
		private void _chirpIntegration_OnDeviceMessage(ChirpDeviceMessageEventArgs Args)
		{
			string[] subTopics = Args.topic.Split(new char[] { '/' });
			if (subTopics.Length >= 6 && subTopics[5].Equals("up"))
			{
				OnDeviceMessage?.Invoke(Args);
			}
			else if (subTopics.Length >= 6 && subTopics[5].Equals("ack"))
			{
				try
				{
					// The payload must hold 'acknowledged' and 'fCnt'; if it fails to parse or
					// lacks either field, the outer catch drops the event without any debug
					// output.
					JObject info = JObject.Parse(Args.message);
					bool AckData = (bool)info["acknowledged"];
					int fCnt = (int)info["fCnt"];
					lock (SendMessagesWaitingForAck)
					{
						try
						{
							MessageData foundMessage = null;
							foreach (MessageData messageData in SendMessagesWaitingForAck)
							{
								// Matching uses the frame counter and the device from the topic,
								// so the first queued message for that device with that fCnt wins.
								if (messageData.FrameCounter == fCnt && string.Equals(Convert.ToString(messageData.Device.DeviceEuid), Convert.ToString(Args.deviceId), StringComparison.OrdinalIgnoreCase))
								{
									foundMessage = messageData;
									break;
								}
							}
							// An ACK whose frame counter matches no queued message, for example
							// one already given up on, is ignored without a debug message.
							if (foundMessage != null)
							{
								// Only a positive ACK removes the message; after a NAK it stays
								// queued, so PerformSecondTask keeps resending it until its
								// retries run out.
								if (AckData)
								{
									SendMessagesWaitingForAck.Remove(foundMessage);
									OnDebug?.Invoke(new ChirpDebugEventArgs() { message = "ACK received: " + Args.topic + " -> " + Args.message, verbose = true });
								}
								else
								{
									OnDebug?.Invoke(new ChirpDebugEventArgs() { message = "NAK received: " + Args.topic + " -> " + Args.message, verbose = true });
								}
							}
						}
						catch { }
					}
				}
				catch { }
			}
			else
			{
				SendDebug("Other device event for device " + Args.appId + "/" + Args.deviceId + ": " + Args.topic + " -> " + Args.message, true);
			}
		}

		private void _chirpIntegration_OnDebug(ChirpDebugEventArgs Args)
		{
			OnDebug?.Invoke(Args);
		}

		private void _chirpIntegration_OnConnection(ChirpEventSystemConnectionEventArgs Args)
		{
			// Repeated reports of the same state are ignored, so OnConnection and the extra poll
			// run only on a transition.
			if (ConnectedEventSystem != Args.connected)
			{
				ConnectedEventSystem = Args.connected;
				OnConnection?.Invoke(new ChirpConnectionEventArgs() { eventSystemConnected = ConnectedEventSystem, apiConnected = ConnectedApi });

				// Runs the full REST poll on the MQTT event's thread, so a reconnect refreshes
				// device and gateway data at once instead of waiting for the minute timer.
				if (!_stopRequested)
				{
					//Only do when mqtt-status changed.
					PerformMinuteTask();
				}
			}
		}

		/// <summary>
		/// Sets both flags to false without raising OnConnection. Setting _stopRequested makes any
		/// timer callback still in flight stop its timer instead of doing work.
		/// </summary>
		public void Close()
		{
			StopSecondtimer();
			StopMinuteTimer();
			ConnectedApi = false;
			ConnectedEventSystem = false;
			_stopRequested = true;
			if (_chirpIntegration != null)
			{
				_chirpIntegration.Close();
			}
		}

		/// <summary>
		/// Stops any previous timer first, so calling Init again does not leave two timers working
		/// the same queue. Elapsed fires every second on thread-pool threads and can overlap a slow
		/// run; the lock in PerformSecondTask serializes the runs.
		/// </summary>
		private void StartSecondTimer()
		{
			StopSecondtimer();
			SecondTimer = new System.Timers.Timer();
			SecondTimer.Interval = 1000;
			SecondTimer.Elapsed += new ElapsedEventHandler(SecondTimer_Elapsed);
			SecondTimer.Start();
		}

		private void StopSecondtimer()
		{
			if (SecondTimer != null)
			{
				// Unsubscribes before stopping, so an Elapsed raised after this point no longer
				// reaches the handler.
				SecondTimer.Elapsed -= new ElapsedEventHandler(SecondTimer_Elapsed);
				SecondTimer.Stop();
				SecondTimer = null;
			}
		}

		private void SecondTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (_stopRequested)
			{
				StopSecondtimer();
			}
			else
			{
				PerformSecondTask();
			}
		}

		/// <summary>
		/// Rebuilds the ACK queue in one pass under the lock. A due message is resent while
		/// ResendCounter is below Device.Retries and is dropped with a debug message after that.
		/// Example: ResendCounter 0, Retries 2, SendTimeout 10 gives resends about 10 s and 20 s
		/// after the first send, then a drop at about 30 s reported as 3 attempts.
		/// </summary>
		private void PerformSecondTask()
		{
			lock (SendMessagesWaitingForAck)
			{
				try
				{
					List<MessageData> remaining = new List<MessageData>();
					foreach (MessageData messageData in SendMessagesWaitingForAck)
					{
						if (messageData.ResendTimeStamp <= DateTime.Now)
						{
							if (messageData.ResendCounter < messageData.Device.Retries)
							{
								//Need to resend;
								ushort fCnt;
								string response;
								QueueResponse.QueueResponse answerObject;
								System.Net.HttpStatusCode statusCode;
								bool SendInitiated;
								// Always requests a confirmed downlink, and the message stays
								// queued even if this call fails, so a failed attempt still uses
								// up a retry. The HTTP call runs while the lock is held, so ACK
								// handling waits for all due resends.
								SendInitiated = Functions.SendDownstreamMessage(Connection, messageData.Device.DeviceEuid, messageData.Port, messageData.DataBytes, messageData.DataJson, true, out fCnt, out response, out answerObject, out statusCode);
								// The ACK handler matches on FrameCounter, so it must take the
								// counter of this newest send; an ACK for an older frame no longer
								// matches.
								messageData.FrameCounter = fCnt;
								messageData.ResendTimeStamp = DateTime.Now.AddSeconds(messageData.Device.SendTimeout);
								messageData.ResendCounter++;
								remaining.Add(messageData);
								OnDebug?.Invoke(new ChirpDebugEventArgs() { message = $"Resend initiated for device {messageData.Device} with frameCounteR={fCnt} (sendInitiated={SendInitiated})", verbose = false });
							}
							else
							{
								OnDebug?.Invoke(new ChirpDebugEventArgs() { message = $"Sending message finaly failed after {messageData.ResendCounter + 1} attempts for device {messageData.Device}.", verbose = false });
							}
						}
						else
						{
							remaining.Add(messageData);
						}
					}
					SendMessagesWaitingForAck.Clear();
					SendMessagesWaitingForAck.AddRange(remaining);
				}
				catch (Exception ex) { }
			}
		}

		private void StartMinuteTimer()
		{
			StopMinuteTimer();
			MinuteTimer = new System.Timers.Timer();
			// Polls once a minute; as with the second timer, any previous instance is stopped
			// first.
			MinuteTimer.Interval = 60 * 1000;
			MinuteTimer.Elapsed += new ElapsedEventHandler(MinuteTimer_Elapsed);
			MinuteTimer.Start();
		}

		private void StopMinuteTimer()
		{
			if (MinuteTimer != null)
			{
				MinuteTimer.Elapsed -= new ElapsedEventHandler(MinuteTimer_Elapsed);
				MinuteTimer.Stop();
				MinuteTimer = null;
			}

		}

		private void MinuteTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (_stopRequested)
			{
				StopMinuteTimer();
			}
			else
			{
				PerformMinuteTask();
			}
		}

		/// <summary>
		/// Polls the REST API and raises data events, then reports the API state, then checks MQTT.
		/// The API counts as connected when organizations load, or when a 401 leads to a new token,
		/// even if the organization retry after that fails.
		/// </summary>
		private void PerformMinuteTask()
		{
			bool connectedApi = false;
			string response;
			System.Net.HttpStatusCode statusCode;
			OrganizationsResponse.OrganizationsResponse organizations;
			if (GetOrganizations(out response, out organizations, out statusCode))
			{
				connectedApi = true;
			}
			else if (statusCode == System.Net.HttpStatusCode.Unauthorized)
			{
				//Could be token expired. Try again.
				TokenResponse.TokenResponse token;
				if (GetToken(out response, out token, out statusCode))
				{
					connectedApi = true;
					// Applications and devices come from whatever this second call returns; its
					// outcome does not change connectedApi.
					GetOrganizations(out response, out organizations, out statusCode);
				}
				else
				{
					OnDebug?.Invoke(new ChirpDebugEventArgs() { message = "could not (re)login: " + response, verbose = false });
				}
			}

			//Get Applications....
			if (organizations != null && organizations.Result != null)
			{
				// Raises OnDeviceInfo once for each application whose device list loads, with the
				// organization's display name and the application name. Failed application or
				// device calls are skipped silently. This also runs when connectedApi is false, as
				// long as organizations came back.
				foreach (OrganizationsResponse.Result organization in organizations.Result)
				{
					ApplicationsResponse.ApplicationsResponse applications;
					if (GetApplications(out response, organization.Id, out applications, out statusCode))
					{
						foreach (ApplicationsResponse.Result application in applications.Result)
						{
							DevicesResponse.DevicesResponse devices;
							if (GetDevices(out response, application.Id, out devices, out statusCode))
							{
								OnDeviceInfo?.Invoke(new ChirpDeviceDataEventArgs()
								{
									devices = devices,
									organization = organization.DisplayName,
									Application = application.Name
								});
							}

						}
					}
				}
			}

			//Get Gateways....
			if (connectedApi)
			{
				GatewaysResponse.GatewaysResponse gateways;
				// Uses the overload that passes a null organization id.
				if (GetGateways(out response, out gateways, out statusCode))
				{
					//Get Gateway-Statistics
					Dictionary<String, String> organizationsDictonary = new Dictionary<string, string>();
					// Maps organization id to display name for the gateway event; on a duplicate
					// id the first name is kept, and the map stays empty without an organization
					// list.
					if (organizations != null && organizations.Result != null)
					foreach (OrganizationsResponse.Result result in organizations.Result)
					{
						if (!organizationsDictonary.ContainsKey(result.Id))
						{
							organizationsDictonary.Add(result.Id, result.DisplayName);
						}
					}

					ChirpGatewayDataEventArgs args = new ChirpGatewayDataEventArgs();
					args.gateways = gateways;
					args.organizations = organizationsDictonary;
					foreach (GatewaysResponse.Result result in gateways.Result)
					{
						GatewayStatisticsResponse.GatewayStatisticsResponse statsMinute;
						GatewayStatisticsResponse.GatewayStatisticsResponse statsHour;
						GatewayStatisticsResponse.GatewayStatisticsResponse statsDay;
						GatewayStatisticsResponse.GatewayStatisticsResponse statsWeek;
						GatewayStatisticsResponse.GatewayStatisticsResponse statsMonth;
						GatewayStatisticsResponse.GatewayStatisticsResponse statsYear;

						// Each series covers a window ending now, with the interval name set to
						// the window length; the week series starts 20 days back.
						GetGatewayStatistics(result.Id, "minute", getUtcTimeString(DateTime.Now.AddMinutes(-1)), getUtcTimeString(DateTime.Now), out response, out statsMinute, out statusCode);
						GetGatewayStatistics(result.Id, "hour", getUtcTimeString(DateTime.Now.AddHours(-1)), getUtcTimeString(DateTime.Now), out response, out statsHour, out statusCode);
						GetGatewayStatistics(result.Id, "day", getUtcTimeString(DateTime.Now.AddDays(-1)), getUtcTimeString(DateTime.Now), out response, out statsDay, out statusCode);
						GetGatewayStatistics(result.Id, "week", getUtcTimeString(DateTime.Now.AddDays(-20)), getUtcTimeString(DateTime.Now), out response, out statsWeek, out statusCode);
						GetGatewayStatistics(result.Id, "month", getUtcTimeString(DateTime.Now.AddMonths(-1)), getUtcTimeString(DateTime.Now), out response, out statsMonth, out statusCode);
						GetGatewayStatistics(result.Id, "year", getUtcTimeString(DateTime.Now.AddYears(-1)), getUtcTimeString(DateTime.Now), out response, out statsYear, out statusCode);
						// The second-to-last entry goes to the 'last' dictionaries and the final
						// entry to the 'current' ones. Example: an hour series of 3 entries puts
						// index 1 in statsLastHour and index 2 in statsCurrentHour.
						if (statsMinute != null
							&& statsMinute.Result != null
							&& statsMinute.Result.Length >= 2)
						{
							args.statsLastMinute.Add(result.Id, statsMinute.Result[statsMinute.Result.Length - 2]);
						}
						if (statsHour != null
							&& statsHour.Result != null
							&& statsHour.Result.Length >= 2)
						{
							args.statsLastHour.Add(result.Id, statsHour.Result[statsHour.Result.Length - 2]);
						}
						if (statsDay != null
							&& statsDay.Result != null
							&& statsDay.Result.Length >= 2)
						{
							args.statsLastDay.Add(result.Id, statsDay.Result[statsDay.Result.Length - 2]);
						}
						if (statsWeek != null
							&& statsWeek.Result != null
							&& statsWeek.Result.Length >= 2)
						{
							args.statsLastWeek.Add(result.Id, statsWeek.Result[statsWeek.Result.Length - 2]);
						}
						if (statsMonth != null
							&& statsMonth.Result != null
							&& statsMonth.Result.Length >= 2)
						{
							args.statsLastMonth.Add(result.Id, statsMonth.Result[statsMonth.Result.Length - 2]);
						}
						if (statsYear != null
							&& statsYear.Result != null
							&& statsYear.Result.Length >= 2)
						{
							args.statsLastYear.Add(result.Id, statsYear.Result[statsYear.Result.Length - 2]);
						}

						// One entry is enough here, so a series too short for the 'last'
						// dictionaries still fills the 'current' ones.
						if (statsMinute != null
							&& statsMinute.Result != null
							&& statsMinute.Result.Length >= 1)
						{
							args.statsCurrentMinute.Add(result.Id, statsMinute.Result[statsMinute.Result.Length - 1]);
						}
						if (statsHour != null
							&& statsHour.Result != null
							&& statsHour.Result.Length >= 1)
						{
							args.statsCurrentHour.Add(result.Id, statsHour.Result[statsHour.Result.Length - 1]);
						}
						if (statsDay != null
							&& statsDay.Result != null
							&& statsDay.Result.Length >= 1)
						{
							args.statsCurrentDay.Add(result.Id, statsDay.Result[statsDay.Result.Length - 1]);
						}
						if (statsWeek != null
							&& statsWeek.Result != null
							&& statsWeek.Result.Length >= 1)
						{
							args.statsCurrentWeek.Add(result.Id, statsWeek.Result[statsWeek.Result.Length - 1]);
						}
						if (statsMonth != null
							&& statsMonth.Result != null
							&& statsMonth.Result.Length >= 1)
						{
							args.statsCurrentMonth.Add(result.Id, statsMonth.Result[statsMonth.Result.Length - 1]);
						}
						if (statsYear != null
							&& statsYear.Result != null
							&& statsYear.Result.Length >= 1)
						{
							args.statsCurrentYear.Add(result.Id, statsYear.Result[statsYear.Result.Length - 1]);
						}

					}
					// Raised once per poll, carrying the statistics of every gateway, and only
					// when the gateway list loaded.
					OnGatewayInfo?.Invoke(args);
				}
			}


			//If connection-states changed, then inform.
			if (ConnectedApi != connectedApi)
			{
				// Raised only on a change, and carries the current MQTT flag too, so listeners get
				// both states in one event.
				ConnectedApi = connectedApi;
				OnConnection?.Invoke(new ChirpConnectionEventArgs() { apiConnected = ConnectedApi, eventSystemConnected = ConnectedEventSystem });
			}
			if (!_stopRequested)
			{
				// Only an explicit false triggers the rebuild; null, meaning no MQTT connection
				// event has arrived yet, does not. Close and then Init rebuild the integration
				// with the device list kept from Init.
				if (ConnectedEventSystem == false)
				{
					//It seems, that it is possible, that eventsystem connection was established and this at the same time (connection state received/fetched late).

					//QUICK FIX --> reinit eventsystem. (close/init)
					SimpleTrace.Info("Chirp minute check - mqtt not connected - perform explicit reinit.");
					_chirpIntegration.Close();
					_chirpIntegration.Init(_deviceList);
				}
			}

		}

		/// <summary>
		/// Converts local time to UTC and formats it as ISO 8601 with milliseconds and a literal Z;
		/// the quoted separators keep culture-specific date and time separators out of the output.
		/// </summary>
		private string getUtcTimeString(DateTime dt)
		{
			return dt.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'");
		}

		private void SendDebug(string message, bool verbose)
		{
			OnDebug?.Invoke(new ChirpDebugEventArgs() { message = message, verbose = verbose });
		}


		/// <summary>
		/// Returns true only when the call succeeds and carries a token. The token then goes into
		/// the shared Connection, which every later Functions call here receives; on failure
		/// Connection.Token is left as it was.
		/// </summary>
		public bool GetToken(out string response, out TokenResponse.TokenResponse answerObject, out System.Net.HttpStatusCode statusCode)
		{
			bool Retval = false;
			if (Functions.GetToken(Connection, out response, out answerObject, out statusCode) && answerObject.Token != null)
			{
				Connection.Token = answerObject.Token;
				Retval = true;
			}
			return Retval;
		}

		public bool GetOrganizations(out string response, out OrganizationsResponse.OrganizationsResponse answerObject, out System.Net.HttpStatusCode statusCode)
		{
			return Functions.GetOrganizations(Connection, out response, out answerObject, out statusCode);
		}

		public bool GetApplications(out string response, string organizationId, out ApplicationsResponse.ApplicationsResponse answerObject, out System.Net.HttpStatusCode statusCode)
		{
			return Functions.GetApplications(Connection, organizationId, out response, out answerObject, out statusCode);
		}

		public bool GetDevices(out string response, string applicationId, out DevicesResponse.DevicesResponse answerObject, out System.Net.HttpStatusCode statusCode)
		{
			return Functions.GetDevices(Connection, applicationId, out response, out answerObject, out statusCode);
		}

		public bool GetProfiles(string tenantId, out string response, out ProfilesResponse.ProfilesResponse answerObject, out System.Net.HttpStatusCode statusCode)
		{
			return Functions.GetProfiles(Connection, tenantId, out response, out answerObject, out statusCode);
		}

		public bool GetProfile(out string response, string profileId, out ProfileResponse.ProfileResponse answerObject, out System.Net.HttpStatusCode statusCode)
		{
			return Functions.GetProfile(Connection, profileId, out response, out answerObject, out statusCode);
		}

		public bool GetGateways(string organizationId, out string response, out GatewaysResponse.GatewaysResponse answerObject, out System.Net.HttpStatusCode statusCode)
		{
			return Functions.GetGateways(Connection, organizationId, out response, out answerObject, out statusCode);
		}

		public bool GetGateways(out string response, out GatewaysResponse.GatewaysResponse answerObject, out System.Net.HttpStatusCode statusCode)
		{
			return GetGateways(null, out response, out answerObject, out statusCode);
		}

		public bool GetGatewayStatistics(string gatewayId, string interval, string start, string end, out string response, out GatewayStatisticsResponse.GatewayStatisticsResponse answerObject, out System.Net.HttpStatusCode statusCode)
		{
			return Functions.GetGatewayStatistics(Connection, gatewayId, interval, start, end, out response, out answerObject, out statusCode);
		}


		/// <summary>
		/// Sends once. If the message is confirmed and the device has Retries and SendTimeout both
		/// above zero, it is queued for ACK tracking with the returned frame counter and a deadline
		/// SendTimeout seconds ahead. It is queued even when the send fails, and the return value
		/// reflects only this first send.
		/// </summary>
		public bool SendDownstreamMessage(ChirpDevice device, int port, byte[] dataBytes, string dataJson, bool confirmed, out string response, out QueueResponse.QueueResponse answerObject, out System.Net.HttpStatusCode statusCode)
		{
			bool Retval;
			ushort fCnt;
			Retval = Functions.SendDownstreamMessage(Connection, device.DeviceEuid, port, dataBytes, dataJson, confirmed, out fCnt, out response, out answerObject, out statusCode);

			//Store in memory, until device sent ACK.
			if (confirmed && device.Retries > 0 && device.SendTimeout > 0)
			{
				MessageData messageData = new MessageData(device, port, dataBytes, dataJson);
				messageData.ResendTimeStamp = DateTime.Now.AddSeconds(device.SendTimeout);
				messageData.FrameCounter = fCnt;
				lock (SendMessagesWaitingForAck)
				{
					try
					{
						SendMessagesWaitingForAck.Add(messageData);
					}
					catch (Exception ex) { }
				}
			}
			return Retval;
		}
	}
}
