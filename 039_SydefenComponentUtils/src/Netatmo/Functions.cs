/*
 * Sends the raw HTTP calls for the Netatmo cloud: three OAuth2 token grants and three data
 * queries, each through WebRequests.Request against connection.BaseUrl. The token calls post a
 * URL-encoded form with no authentication. The data calls send the current connection.AccessToken
 * as a bearer token. Each method returns true only when Request succeeded and the reply ended up
 * as a non-null object, and it hands back the reply text from Request in response so callers can
 * inspect errors. None of them writes to the connection; NetatmoWrapper stores any returned
 * tokens.
 */
using Sydefen.Definitions.Netatmo;
using System;
using System.Collections.Generic;
using System.Net;
using System.Web;

namespace Sydefen.ComponentUtils.Netatmo
{
  public static class Functions
  {
    /// <summary>
    /// Exchanges an authorization code for tokens. Client id, secret, code, redirect URL and scope
    /// are each URL-encoded, so values containing &amp; or = cannot break the form. statusCode
    /// stays OK whatever happens, because the Request overload used here reports no status.
    /// </summary>
    public static bool GetSessionToken_AuthCodeFlow( Connection connection, string code, out string response, out SessionTokenResponse answerObject, out HttpStatusCode statusCode )
    {
      statusCode = HttpStatusCode.OK;
      string errorMessage = "";
      response = "";
      bool success = false;
      // Preset to an empty instance, so when Request fails the caller gets this object rather than
      // null. Null only comes back when Request succeeds but GetResponseObject cannot parse the
      // reply.
      answerObject = new SessionTokenResponse();
      string destination = connection.BaseUrl + "/oauth2/token";
      Sydefen.Definitions.Authentication authentication = new Sydefen.Definitions.Authentication();
      authentication.AuthenticationType = Sydefen.Definitions.AuthenticationTypes.None;
      string payload = $"grant_type=authorization_code&client_id={HttpUtility.UrlEncode( connection.ClientId )}&client_secret={HttpUtility.UrlEncode( connection.ClientSecret )}&code={HttpUtility.UrlEncode( code )}&redirect_uri={HttpUtility.UrlEncode( connection.RedirectUrl )}&scope={HttpUtility.UrlEncode( connection.Scope )}";
      if ( Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request( destination, authentication, null, payload, connection.Timeout, Sydefen.Definitions.WebRequestTypes.POST, Sydefen.Definitions.QueryFormat.Json, out response, out errorMessage ) )
      {
        // GetResponseObject returns null on a parse failure, and the check below turns that into
        // false.
        answerObject = (SessionTokenResponse)Common.GetResponseObject( typeof( SessionTokenResponse ), response );
        if ( answerObject != null )
        {
          success = true;
        }
      }
      return success;
    }

    /// <summary>
    /// Password grant: sends connection.User and Password with a fixed scope list instead of
    /// connection.Scope.
    /// </summary>
    public static bool GetSessionToken( Connection connection, out string response, out SessionTokenResponse answerObject, out HttpStatusCode statusCode )
    {
      statusCode = HttpStatusCode.OK;
      string errorMessage = "";
      response = "";
      bool success = false;
      answerObject = new SessionTokenResponse();
      string destination = connection.BaseUrl + "/oauth2/token";
      Sydefen.Definitions.Authentication authentication = new Sydefen.Definitions.Authentication();
      authentication.AuthenticationType = Sydefen.Definitions.AuthenticationTypes.None;
      string payload = $"grant_type=password&client_id={HttpUtility.UrlEncode( connection.ClientId )}&client_secret={HttpUtility.UrlEncode( connection.ClientSecret )}&username={HttpUtility.UrlEncode( connection.User )}&password={HttpUtility.UrlEncode( connection.Password )}&scope={HttpUtility.UrlEncode( "read_station read_thermostat write_thermostat read_camera read_presence read_homecoach" )}";
      if ( Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request( destination, authentication, null, payload, connection.Timeout,Sydefen.Definitions.WebRequestTypes.POST, Sydefen.Definitions.QueryFormat.Json, out response, out errorMessage ) )
      {
        answerObject = (SessionTokenResponse)Common.GetResponseObject( typeof( SessionTokenResponse ), response );
        if ( answerObject != null )
        {
          success = true;
        }
      }
      return success;
    }

    /// <summary>
    /// Refresh grant: connection.RefreshToken must already hold a token, for example one stored by
    /// NetatmoWrapper after an earlier grant.
    /// </summary>
    public static bool RefreshSessionToken( Connection connection, out string response, out SessionTokenResponse answerObject, out HttpStatusCode statusCode )
    {
      statusCode = HttpStatusCode.OK;
      string errorMessage = "";
      response = "";
      bool success = false;
      answerObject = new SessionTokenResponse();
      string destination = connection.BaseUrl + "/oauth2/token";
      Sydefen.Definitions.Authentication authentication = new Sydefen.Definitions.Authentication();
      authentication.AuthenticationType = Sydefen.Definitions.AuthenticationTypes.None;
      string payload = $"grant_type=refresh_token&refresh_token={HttpUtility.UrlEncode( connection.RefreshToken )}&client_id={HttpUtility.UrlEncode( connection.ClientId )}&client_secret={HttpUtility.UrlEncode( connection.ClientSecret )}";
      // Only the refresh token and the client credentials go into the form; no scope is sent.
      if ( Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request( destination, authentication, null, payload, connection.Timeout, Sydefen.Definitions.WebRequestTypes.POST, Sydefen.Definitions.QueryFormat.Json, out response, out errorMessage ) )
      {
        answerObject = (SessionTokenResponse)Common.GetResponseObject( typeof( SessionTokenResponse ), response );
        if ( answerObject != null )
        {
          success = true;
        }
      }
      return success;
    }

    /// <summary>
    /// Queries the weather stations list with a bearer POST and no body. This Request overload also
    /// fills statusCode from the reply.
    /// </summary>
    public static bool GetWeatherStationsData( Connection connection, out string response, out StationsResponse answerObject, out HttpStatusCode statusCode )
    {
      statusCode = HttpStatusCode.OK;
      string errorMessage = "";
      response = "";
      bool success = false;
      answerObject = new StationsResponse();
      string destination = connection.BaseUrl + "/api/getstationsdata";
      Sydefen.Definitions.Authentication authentication = new Sydefen.Definitions.Authentication();
      authentication.AuthenticationType = Sydefen.Definitions.AuthenticationTypes.Bearer;
      authentication.Token = connection.AccessToken;
      Dictionary<string, string> header = new Dictionary<string, string>();
      if ( Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request( destination, authentication, header, null, connection.Timeout, Sydefen.Definitions.WebRequestTypes.POST, Sydefen.Definitions.QueryFormat.Json, out response, out statusCode, out errorMessage, null, false ) )
      {
        // Parsed into the data-contract types of StationsResponse.cs through
        // Common.GetResponseObject.
        answerObject = (StationsResponse)Common.GetResponseObject( typeof( StationsResponse ), response );
        if ( answerObject != null )
        {
          success = true;
        }
      }
      return success;
    }

    /// <summary>
    /// Queries the homes list. Unlike the station call, the reply is parsed by
    /// HomesDataResponse.FromJson rather than by Common.
    /// </summary>
    public static bool GetHomesData( Connection connection, out string response, out HomesDataResponse.HomesDataResponse answerObject, out HttpStatusCode statusCode )
    {
      statusCode = HttpStatusCode.OK;
      string errorMessage = "";
      response = "";
      bool success = false;
      answerObject = new HomesDataResponse.HomesDataResponse();
      string destination = connection.BaseUrl + "/api/homesdata";
      Sydefen.Definitions.Authentication authentication = new Sydefen.Definitions.Authentication();
      authentication.AuthenticationType = Sydefen.Definitions.AuthenticationTypes.Bearer;
      authentication.Token = connection.AccessToken;
      Dictionary<string, string> header = new Dictionary<string, string>();
      if ( Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request( destination, authentication, header, null, connection.Timeout, Sydefen.Definitions.WebRequestTypes.POST, Sydefen.Definitions.QueryFormat.Json, out response, out statusCode, out errorMessage, null, false ) )
      {
        // A parse exception is caught so it never escapes; success is then decided by whether
        // answerObject is non-null.
        try
        {
          answerObject = HomesDataResponse.HomesDataResponse.FromJson( response );
        }
        catch ( Exception ex )
        {
          errorMessage = ex.Message;
        }
        if ( answerObject != null )
        {
          success = true;
        }
      }
      return success;
    }

    /// <summary>
    /// Reads the status of one home with a GET. homeId is appended to the query string as given,
    /// without URL encoding, so it must already be a valid query value.
    /// </summary>
    public static bool GetHomeAndSecurityData( Connection connection, string homeId, out string response, out HomesStatusResponse.HomesStatusResponse answerObject, out HttpStatusCode statusCode )
    {
      statusCode = HttpStatusCode.OK;
      string errorMessage = "";
      response = "";
      bool success = false;
      answerObject = new HomesStatusResponse.HomesStatusResponse();
      string destination = connection.BaseUrl + "/api/homestatus?home_id=" + homeId;
      Sydefen.Definitions.Authentication authentication = new Sydefen.Definitions.Authentication();
      authentication.AuthenticationType = Sydefen.Definitions.AuthenticationTypes.Bearer;
      authentication.Token = connection.AccessToken;
      Dictionary<string, string> header = new Dictionary<string, string>();
      if ( Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request( destination, authentication, header, null, connection.Timeout, Sydefen.Definitions.WebRequestTypes.GET, Sydefen.Definitions.QueryFormat.Json, out response, out statusCode, out errorMessage, null, false ) )
      {
        try
        {
          answerObject = HomesStatusResponse.HomesStatusResponse.FromJson( response );
        }
        catch ( Exception ex )
        {
          errorMessage = ex.Message;
        }
        if ( answerObject != null )
        {
          success = true;
        }
      }
      return success;
    }
  }
}
