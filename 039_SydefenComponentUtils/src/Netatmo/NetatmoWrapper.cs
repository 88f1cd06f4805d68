/*
 * Keeps a Netatmo session alive and polls station data on timers, reporting results through
 * delegate fields. The shared Connection holds the access and refresh tokens: token replies that
 * carry an access token are written into it, and every data call reads the access token from it.
 * Init stops any running timers, starts polling and then refreshes the token, which arms a refresh
 * timer shortly before expiry or a backoff timer after a failure. Data calls that fail with API
 * error code 2 refresh the token once and retry. Both timers raise Elapsed on thread-pool threads,
 * so the delegates may be called there.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.Netatmo;
using Sydefen.Utils.NetworkAndWebClasses;
using Timer = System.Timers.Timer;

namespace Sydefen.ComponentUtils.Netatmo
{
  public class NetatmoWrapper
  {
    public delegate void TokenRefreshDelegate( TokenRefreshEventArgs Args );

    public delegate void DebugDelegate( DebugEventArgs Args );

    public delegate void UpdateDelegate( UpdateEventArgs Args );

    public delegate void ConnectionDelegate( ConnectionEventArgs Args );

    /// <summary>
    /// Last connection state seen by the polling tick. It is null until the first tick, so that
    /// tick always raises OnConnection.
    /// </summary>
    private bool?                    _Connected;
    private Timer                    _UpdateTimer;
    /// <summary>
    /// Public delegate fields, not events: a caller assigns them directly, and each is invoked with
    /// ?. so an unassigned one is simply skipped.
    /// </summary>
    public  ConnectionDelegate       OnConnection;
    public  DebugDelegate            OnDebug;
    public  TokenRefreshDelegate     OnTokenRefresh;
    public  UpdateDelegate           OnUpdate;
    private Connection               Connection;
    /// <summary>
    /// Backoff ceiling in seconds for failed token refreshes; RefreshSessionToken derives its retry
    /// delays from it.
    /// </summary>
    private int                      MaxRefreshRetryIntervall = 600;
    /// <summary>
    /// Reused across refreshes. System.Timers.Timer defaults to AutoReset, so once armed it keeps
    /// firing at its interval until it is restarted or stopped.
    /// </summary>
    private Timer                    RefreshTimer;

    /// <summary>
    ///   Constructor
    /// </summary>
    /// <param name="connection">Connection settings</param>
    public NetatmoWrapper( Connection connection )
    {
      Connection = connection;
		}

    /// <summary>
    ///   Set tokens by auth code.
    /// </summary>
    /// <param name="code"></param>
    /// <param name="response"></param>
    /// <returns></returns>
    public bool InitializeTokens( string code, out string response )
    {
      // Tokens are stored only when the reply carries an access token. No timer starts here, so
      // Init is still needed for polling and automatic refresh, and Init then uses the stored
      // refresh token.
      bool result = false;
      response = "";
      SessionTokenResponse resultObj;
      if ( Functions.GetSessionToken_AuthCodeFlow( Connection, code, out response, out resultObj, out System.Net.HttpStatusCode statusCode ) )
      {
        if ( resultObj.access_token != null )
        {
          Connection.AccessToken = resultObj.access_token;
          Connection.RefreshToken = resultObj.refresh_token;
          result = true;
        }
			}
      return result;
		}

    /// <summary>
    /// Login and start update timer with given update intervall.
    /// </summary>
    /// <param name="updateIntervalMinutes"></param>
    /// <param name="response"></param>
    /// <returns></returns>
    public bool Init( int updateIntervalMinutes, out string response )
    {
      // Close runs first so a repeated Init never leaves an older timer running. The update timer
      // starts before the refresh, so polling is scheduled even when the refresh fails.
      Close();
      StartUpdateTimer( updateIntervalMinutes );
      return RefreshSessionToken( out response );
    }

    private bool RefreshSessionToken( out string response )
    {
      response = "";
      bool success = Functions.RefreshSessionToken( Connection, out response, out SessionTokenResponse answerObject, out System.Net.HttpStatusCode statusCode );
			if ( success )
			{
        // The event is raised whether or not the reply carries an access token, but the tokens and
        // the timer are only updated when it does.
        var tokenRefresh = new TokenRefreshEventArgs()
        {
          Success = success,
          ResponseMessage = response
        };
        if ( answerObject.access_token != null )
        {
          Connection.AccessToken = answerObject.access_token;
          Connection.RefreshToken = answerObject.refresh_token;
          tokenRefresh.SessionToken = Connection.AccessToken;
          tokenRefresh.RefreshToken = Connection.RefreshToken;
          if ( answerObject != null && answerObject.expires_in > 0 )
          {
            // Re-arms one minute before expiry: with expires_in 10800 the next refresh fires after
            // 10740 seconds. ValidUntil is computed after the request returns, in local time.
            StartRefreshTimer( answerObject.expires_in - 60 );
            tokenRefresh.ValidUntil = DateTime.Now.AddSeconds( answerObject.expires_in ).ToString();
          }
        }
        OnTokenRefresh?.Invoke( tokenRefresh );
      }
      else
      {
        int delay = 0;
        // Backoff capped near 600 s. With no timer, or a previous interval above 1200 s, the retry
        // comes after 60 s; above 600 s it adds 60 s to the previous interval; otherwise it waits
        // 600 s. Traced from no timer the delays are 60, then 600, 600 and so on; after a token
        // interval of 10740 s the first retry is again 60 s.
        if ( RefreshTimer == null || RefreshTimer.Interval / 1000.0 > 2 * MaxRefreshRetryIntervall )
        {
          delay = MaxRefreshRetryIntervall / 10;
        }
        else if ( RefreshTimer.Interval / 1000.0 > MaxRefreshRetryIntervall )
        {
          // A previous interval of 900 s grows to 960, 1020 and on up to 1260, after which the
          // first branch drops it back to 60.
          delay = (int)( RefreshTimer.Interval / 1000.0 ) + MaxRefreshRetryIntervall / 10;
        }
        else
        {
          delay = MaxRefreshRetryIntervall;
        }
      	StartRefreshTimer( delay );
        OnDebug?.Invoke( new DebugEventArgs() { Message = $"RefreshFailed->Next retry in {delay}s" } );
      }
      return success;
    }

    private void StartUpdateTimer( int updateIntervalMinutes )
    {
      StopUpdateTimer();
      // Zero or less leaves polling off.
      if ( updateIntervalMinutes > 0 )
      {
        _UpdateTimer = new Timer();
        // The interval is in milliseconds, so 5 minutes gives 300000. The product is an int, so
        // values above 35791 minutes overflow.
        _UpdateTimer.Interval = updateIntervalMinutes * 60 * 1000;
        // On a fresh timer the removal does nothing; the pair keeps exactly one handler attached.
        _UpdateTimer.Elapsed -= _UpdateTimer_Elapsed;
        _UpdateTimer.Elapsed += _UpdateTimer_Elapsed;
        _UpdateTimer.Start();
      }
    }

    private void StopUpdateTimer()
    {
      if ( _UpdateTimer != null )
      {
        _UpdateTimer.Elapsed -= _UpdateTimer_Elapsed;
        _UpdateTimer.Stop();
        _UpdateTimer.Dispose();
        _UpdateTimer = null;
      }
    }

    private void StartRefreshTimer( long seconds )
    {
      if ( RefreshTimer == null )
      {
        RefreshTimer = new Timer();
        RefreshTimer.Elapsed += _RefreshTimer_Elapsed;
      }
      // Disabling and re-enabling restarts the countdown, so the new interval counts from now
      // rather than from the last tick.
      RefreshTimer.Enabled = false;
      RefreshTimer.Interval = seconds * 1000;
      RefreshTimer.Enabled = true;
    }

    private void StopRefreshTimer()
    {
      if ( RefreshTimer != null )
      {
        RefreshTimer.Enabled = false;
        RefreshTimer.Elapsed -= _RefreshTimer_Elapsed;
        RefreshTimer.Stop();
        RefreshTimer = null;
      }
    }

    /// <summary>
    /// Stops both timers but leaves the stored tokens in Connection.
    /// </summary>
    public void Close()
    {
      StopRefreshTimer();
      StopUpdateTimer();
    }

    private void _UpdateTimer_Elapsed( object sender, System.Timers.ElapsedEventArgs e )
    {
      // OnConnection only fires on a change, so repeated failures or successes stay silent after
      // the first report.
      bool isConnected = UpdateData();
      if ( _Connected != isConnected )
      {
        OnConnection?.Invoke( new ConnectionEventArgs() { Connected = isConnected } );
      }
      _Connected = isConnected;
    }

    private void _RefreshTimer_Elapsed( object sender, System.Timers.ElapsedEventArgs e )
    {
      // The result is ignored here because a failed refresh already schedules its own retry.
      RefreshSessionToken( out string response );
    }

    /// <summary>
    /// Get data from netatmo cloud api.
    /// </summary>
    /// <param name="response"></param>
    /// <param name="stations"></param>
    /// <returns></returns>
    public bool GetWeatherStationsData( out string response, out StationsResponse stations, out System.Net.HttpStatusCode statusCode, out bool tokenRefreshed )
    {
      bool success = Functions.GetWeatherStationsData( Connection, out response, out stations, out statusCode );
      tokenRefreshed = false;
      if ( !success )
      {
        // A failed call is read as an ErrorResponse, and only code 2 triggers one refresh and one
        // retry. If the refresh fails, response holds the refresh reply instead of the data reply.
        var errResp = (ErrorResponse)Common.GetResponseObject( typeof( ErrorResponse ), response );
        if ( errResp != null && errResp.error.code == 2 ) // token expired
        {
          if ( RefreshSessionToken( out response ) )
          {
            // Stays true even if the retried call then fails; statusCode and stations then come
            // from that second call.
            tokenRefreshed = true;
            success = Functions.GetWeatherStationsData( Connection, out response, out stations, out statusCode );
          }
        }
      }
      return success;
    }
    
    /// <summary>
    /// Get data from netatmo cloud api.
    /// </summary>
    /// <param name="response"></param>
    /// <param name="stations"></param>
    /// <returns></returns>
    public bool GetHomesData( out string response, out HomesDataResponse.HomesDataResponse stations, out System.Net.HttpStatusCode statusCode, out bool tokenRefreshed )
    {
      bool success = Functions.GetHomesData( Connection, out response, out stations, out statusCode );
      tokenRefreshed = false;
      if ( !success )
      {
        var errResp = (ErrorResponse)Common.GetResponseObject( typeof( ErrorResponse ), response );
        if ( errResp != null && errResp.error.code == 2 ) // token expired
        {
          if ( RefreshSessionToken( out response ) )
          {
            tokenRefreshed = true;
            success = Functions.GetHomesData( Connection, out response, out stations, out statusCode );
          }
        }
      }
      return success;
    }

    /// <summary>
    /// Get data from netatmo cloud api.
    /// </summary>
    /// <param name="homeId"></param>
    /// <param name="response"></param>
    /// <param name="status"></param>
    /// <returns></returns>
    public bool GetHomeAndSecurityData( string homeId, out string response, out HomesStatusResponse.HomesStatusResponse status, out System.Net.HttpStatusCode statusCode, out bool tokenRefreshed )
    {
      bool success = Functions.GetHomeAndSecurityData( Connection, homeId, out response, out status, out statusCode );
      tokenRefreshed = false;
      if ( !success )
      {
        var errResp = (ErrorResponse)Common.GetResponseObject( typeof( ErrorResponse ), response );
        if ( errResp != null && errResp.error.code == 2 ) // token expired
        {
          if ( RefreshSessionToken( out response ) )
          {
            tokenRefreshed = true;
            success = Functions.GetHomeAndSecurityData( Connection, homeId, out response, out status, out statusCode );
          }
        }
      }
      return success;
    }

    /// <summary>
    /// Update station data.
    /// </summary>
    /// <returns></returns>
    public bool UpdateData()
    {
      // get station data
      bool success = GetWeatherStationsData( out string response, out StationsResponse stations, out System.Net.HttpStatusCode statusCode, out bool tokenRefreshed  );
      // Only the stations query drives updates and the connected state; homes and home status are
      // fetched only on direct calls.
      if ( success )
      {
				SendDebug( "Data update successfull.", false );
        if ( tokenRefreshed )
        {
          SendDebug( "Token refreshed.", false );
				}
        OnUpdate?.Invoke( new UpdateEventArgs() { Response = response, Stations = stations } );
      }
      else
      {
        // Failures go out with VerboseOnly set, and successes go out without it.
        SendDebug( "Data update failed: " + response, true );
			}

			return success;
    }

    private void SendDebug( string message, bool verbose )
    {
      OnDebug?.Invoke( new DebugEventArgs() { Message = message, VerboseOnly = verbose } );
    }

    /// <summary>
    /// Payloads of the four delegate types, as plain public fields set by this class and read by
    /// subscribers.
    /// </summary>
    public class DebugEventArgs : EventArgs
    {
      public string Message;
      public bool VerboseOnly;
    }

    public class TokenRefreshEventArgs : EventArgs
    {
      public string SessionToken;
      public string RefreshToken;
      public string ResponseMessage;
      public string ValidUntil;
      public bool Success;
    }

    public class UpdateEventArgs : EventArgs
    {
      public StationsResponse Stations;
      public string Response;
    }

    public class ConnectionEventArgs : EventArgs
    {
      public bool Connected;
    }
  }
}
