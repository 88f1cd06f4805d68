/*
 * Keeps one ConnectionConfig signed in to the device API and forwards device reads and actions to
 * Functions. Init reuses the stored access token when a device list can be fetched with it.
 * Otherwise it requests a new token, writes it into the connection and raises OnTokenChanged. It
 * then re-arms a System.Timers.Timer that calls Init with a forced refresh well before the token
 * expires. GetDevices counts failed polls, and after two in a row it runs ConnectionCheck, which
 * probes one cached device, falls back to the device list and forces a new token on 401. Init and
 * ConnectionCheck share _connected, and OnConnectionChanged fires only when it flips.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Torrito;
using Sydefen.Utils.NetworkAndWebClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Timers;

namespace Sydefen.ComponentUtils.Torrito
{
    public class DebugEventArgs : EventArgs
    {
        public string message;

        public bool verbose;            // true do be output only when advanced debugging is active
    }

    /// <summary>
    /// Raised with the new value each time the wrapper's connected flag changes, never on a repeat
    /// of the same state.
    /// </summary>
    public class ConnectionChanedEventArgs : EventArgs
    {
        public bool connected;
    }

    /// <summary>
    /// Carries the wrapper's Connection after Init has written the new access token, refresh token
    /// and expiry into it.
    /// </summary>
    public class TokenChanedEventArgs : EventArgs
    {
        public ConnectionConfig Connection;
    }

    public class TorritoWrapper
    {
        /// <summary>
        /// Passed to Functions on every call. Init writes AccessToken, RefreshToken and
        /// TokenExpiresAt into it, so later calls pick up the new token.
        /// </summary>
        private ConnectionConfig Connection;
        /// <summary>
        /// The delegate fields are invoked with ?.Invoke, so leaving any of them unset is allowed.
        /// Events from the refresh timer arrive on a thread-pool thread.
        /// </summary>
        public DebugEventDelegate OnDebug;

        public ConnectionChanedEventDelegate OnConnectionChanged;
        public TokenChanedEventDelegate OnTokenChanged;
        /// <summary>
        /// Starts false, so the first successful Init or ConnectionCheck raises OnConnectionChanged
        /// with true.
        /// </summary>
        private bool _connected;
        private Timer _refreshTokenTimer;
        private Timer _connectionCheckTimer;
        /// <summary>
        /// Counts consecutive failed GetDevices calls. It resets on a success and on reaching 2.
        /// </summary>
        private int UpdateErrorCounter=0;
        /// <summary>
        /// Holds the first device id of the last successful list taken in ConnectionCheck. While
        /// empty, the check goes straight to the full device list.
        /// </summary>
        private string deviceIdForConnectioncheck = "";


        public TorritoWrapper(ConnectionConfig connection)
        {
            Connection = connection;
        }

        public bool Init(out string response, bool forceTokenRefresh=false)
        {
            bool res = false;
            response = "";

            // Without a forced refresh, a working device list proves the current token is still
            // accepted, so no new token is requested. Because this goes through the wrapper's
            // GetDevices, a failure here also advances the error counter.
            if (!forceTokenRefresh && GetDevices(out string statuscodeString, out Dictionary<string, DevicesResponse.DevicesResponse> devices, out HttpStatusCode statusCode))
            {
                res = true;
            }
            else
            {
                if (Functions.GetSessionToken(Connection, out response, out SessionTokenResponse answerObject, out statusCode))
                {
                    // A reply without access_token leaves res false and the stored tokens
                    // unchanged.
                    if (answerObject.access_token != null)
                    {
                        Connection.AccessToken = answerObject.access_token;
                        Connection.RefreshToken = answerObject.refresh_token;
                        // expires_in is read as seconds from now, so 3600 sets the expiry one hour
                        // ahead.
                        Connection.TokenExpiresAt = DateTime.Now.AddSeconds(answerObject.expires_in);
                        OnTokenChanged?.Invoke(new TokenChanedEventArgs() { Connection = Connection });
                        res = true;
                    }
                }
            }
            // Any exception while setting up the timer, such as an out-of-range Interval, is
            // swallowed and does not change Init's result.
            try
            {
                //start token refresh timer
                if(_refreshTokenTimer == null)
                {
                    _refreshTokenTimer = new Timer();
                    _refreshTokenTimer.Elapsed += _refreshTokenTimer_Elapsed;
                }
                // This fallback applies when the expiry is not in the future. 1,296,000 seconds
                // becomes 1,296,000,000 ms and is then halved to 648,000,000 ms, which is 7.5
                // days.
                long refreshTokenTimerInterval = 1296000; //15 days
                if(Connection.TokenExpiresAt > DateTime.Now)
                {
                    // Takes half the remaining lifetime in seconds, so 86,400 seconds left gives
                    // 43,200.
                    refreshTokenTimerInterval = (int)(Connection.TokenExpiresAt.Subtract(DateTime.Now).TotalSeconds)/2;
                }
                // Caps the value so the multiplication by 1000 cannot overflow an int. Anything
                // above 2,147,483 seconds becomes int.MaxValue before the final halving.
                if (refreshTokenTimerInterval > int.MaxValue/1000)
                {
                    refreshTokenTimerInterval = int.MaxValue;
                }else
                {
                    refreshTokenTimerInterval *= 1000;
                }
                // With under 2 seconds left, the integer division yields 0, so the interval falls
                // back to 3,600,000 ms, which the next line halves to 30 minutes.
                if(refreshTokenTimerInterval <= 0)
                {
                    refreshTokenTimerInterval = 3600000;
                }
                // The cast happens before the division, so the interval is halved a second time.
                // For example, 43,200 s becomes 43,200,000 ms and then 21,600,000 ms, six hours,
                // which is a quarter of a one-day token.
                _refreshTokenTimer.Interval = (int)refreshTokenTimerInterval/2;
                _refreshTokenTimer.Stop();
                // Stop then Start restarts the countdown from now. The timer keeps repeating, and
                // every elapsed run calls Init again, which sets the interval anew.
                _refreshTokenTimer.Start();
            } catch { }


            // Compares the result with the stored state so the event fires only on a change.
            if (_connected != res)
            {
                _connected = res;
                OnConnectionChanged?.Invoke(new ConnectionChanedEventArgs() { connected = _connected });
            }

            return res;
        }

        /// <summary>
        /// Unhooks and drops the refresh timer, so a later Init builds a fresh one.
        /// </summary>
        public void Close()
        {
            if(_refreshTokenTimer != null)
            {
                _refreshTokenTimer.Elapsed -= _refreshTokenTimer_Elapsed;
                _refreshTokenTimer.Stop();
                _refreshTokenTimer = null;
            }
        }

        /// <summary>
        /// Always requests a new token. The outcome is reported only through OnDebug.
        /// </summary>
        private void _refreshTokenTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            bool success = Init(out string response, true);
            OnDebug?.Invoke(new DebugEventArgs() { verbose = false, message = string.Format("TokenRefresh succeed={0}", success)});
        }

        /// <summary>
        /// Returns true unless the device list fails and the failure cannot be cleared by a new
        /// token. devices stays null when the single-device probe succeeds.
        /// </summary>
        private bool ConnectionCheck(out string response, out Dictionary<string, DevicesResponse.DevicesResponse> devices, out HttpStatusCode statusCode)
        {
            bool res = true;
            response = "";
            devices = null;
            statusCode = HttpStatusCode.NotFound;

            //we have to execute a command to check the connection state, using GetDevices()...
            if(string.IsNullOrEmpty(deviceIdForConnectioncheck) || !Functions.GetIdent(deviceIdForConnectioncheck, Connection, out string statusCodeString, out DeviceIdentResponse.DeviceIdentResponse ident, out HttpStatusCode statusCodeGetIdent))
            {
                if (!Functions.GetDevices(Connection, out response, out devices, out statusCode))
                {
                    // Only 401 leads to a forced token refresh. Any other failure status marks the
                    // connection as lost.
                    if (statusCode == HttpStatusCode.Unauthorized)
                    {
                        // The forced Init also re-arms the refresh timer and may itself raise
                        // OnConnectionChanged before this method does.
                        bool success = Init(out string statusCodeString2, true);
                        if(success)
                        {
                            // res stays true whether or not this retry succeeds, while devices and
                            // statusCode reflect the retry.
                            if(Functions.GetDevices(Connection, out response, out devices, out statusCode))
                            {
                                OnDebug?.Invoke(new DebugEventArgs() { verbose = false, message = string.Format("Connection Check failed (StatusCode={0})...Reinit succeeded.", statusCode)});
                            } else
                            {
                                OnDebug?.Invoke(new DebugEventArgs() { verbose = false, message = string.Format("Connection Check failed (StatusCode={0}) ...Reinit succeeded but GetDevices() failed.", statusCode) });
                            }
                        } else
                        {
                            OnDebug?.Invoke(new DebugEventArgs() { verbose = false, message = string.Format("Connection Check failed (StatusCode={0}) ...Reinit failed.", statusCode) });
                            res = false;
                        }
                    } else
                    {
                        OnDebug?.Invoke(new DebugEventArgs() { verbose = false, message = string.Format("Connection Check failed...(StatusCode={0})", statusCode) });
                        res = false;
                    }
                } else if (devices.Count > 0)
                {
                    // Caches whichever key the map enumerates first, for use as the next probe
                    // target.
                    deviceIdForConnectioncheck = devices.Keys.ToList()[0];
                }
            }

            if (_connected != res)
            {
                _connected = res;
                OnConnectionChanged?.Invoke(new ConnectionChanedEventArgs() { connected = _connected });
            }

            return res;
        }

        /// <summary>
        /// Only fetches a token and does not store it; only Init writes tokens into the connection.
        /// </summary>
        public bool GetSessionToken(out string response, out SessionTokenResponse answerObject, out HttpStatusCode statusCode)
        {
            bool res = Functions.GetSessionToken(Connection, out response, out answerObject, out statusCode);
            return res;
        }

        /// <summary>
        /// The first failure only sets the counter to 1 and returns false. The second consecutive
        /// failure resets the counter to 0 and replaces this result with a connection check.
        /// </summary>
        public bool GetDevices(out string response, out Dictionary<string, DevicesResponse.DevicesResponse> answerObject, out HttpStatusCode statusCode)
        {
            bool res = Functions.GetDevices(Connection, out response, out answerObject, out statusCode);
            if(!res)
            {
                UpdateErrorCounter++;
                if(UpdateErrorCounter >= 2)
                {
                    UpdateErrorCounter = 0;
                    OnDebug?.Invoke(new DebugEventArgs() { message = "2 successive update errors -> perform explicit connection check...", verbose=false });

                    //do a connection check, using GetDevices...
                    res = ConnectionCheck(out response, out answerObject, out statusCode);
                    // A passing ident probe returns no device map, so the list is fetched once
                    // more, and that fetch decides the result.
                    if (res && answerObject == null)
                    {
                        res = Functions.GetDevices(Connection, out response, out answerObject, out statusCode);
                    }
                }
            }
            else
            {
                UpdateErrorCounter = 0;
            }
                
            return res;
        }

        /// <summary>
        /// These forwarders add only the stored Connection. Unlike GetDevices, they neither count
        /// errors nor trigger a connection check.
        /// </summary>
        public bool GetSupportedActions(string deviceId, out string response, out SupportedActionsResponse.SupportedActionsResponse answerObject, out HttpStatusCode statusCode)
        {
            return Functions.GetSupportedActions(deviceId, Connection, out response, out answerObject, out statusCode);
        }

        public bool PowerOnOff(string deviceId, bool onOff, out string response, out SupportedActionsResponse.SupportedActionsResponse answerObject, out HttpStatusCode statusCode)
        {
            return Functions.PowerOnOff(deviceId, onOff, Connection, out response, out answerObject, out statusCode);
        }

        public bool SetLight(string deviceId, bool onOff, out string response, out HttpStatusCode statusCode)
        {
            return Functions.SetLight(deviceId, onOff, Connection, out response, out statusCode);
        }

        public bool SetVentilation(string deviceId, int ventilationStep, out string response, out HttpStatusCode statusCode)
        {
            return Functions.SetVentilation(deviceId, ventilationStep, Connection, out response, out statusCode);
        }

        public bool ProcessAction(string deviceId, int actionId, out string response, out HttpStatusCode statusCode)
        {
            return Functions.ProcessAction(deviceId, actionId, Connection, out response, out statusCode);
        }

        public bool SetDeviceName(string deviceId, string name, out string response, out HttpStatusCode statusCode)
        {
            return Functions.SetDeviceName(deviceId, name, Connection, out response, out statusCode);
        }
        public bool SetProgramId(string deviceId, int progId, out string response, out HttpStatusCode statusCode)
        {
            return Functions.SetProgramId(deviceId, progId, Connection, out response, out statusCode);
        }

        public bool SetStartTime(string deviceId, int hours, int minutes, out string response, out HttpStatusCode statusCode)
        {
            return Functions.SetStartTime(deviceId, hours, minutes, Connection, out response, out statusCode);
        }

        public bool SetTargetTemperature(string deviceId, int zone, int temp, out string response, out HttpStatusCode statusCode)
        {
            return Functions.SetTargetTemperature(deviceId, zone, temp, Connection, out response, out statusCode);
        }
    }
}
