/*
 * Holds one ConnectionConfig and wraps the static calls, so a 401 on locations, devices or
 * commands triggers a fresh login and one retry. Init logs in and writes the new token onto the
 * connection object, which later calls read. Init can be called up front; otherwise a 401 on a
 * data call leads to the same login.
 */
using System.Net;
using Sydefen.Definitions.Gardena;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.Gardena
{
    public class GardenaWrapper 
    {
        /// <summary>
        /// Held by reference, so Init's new SessionToken is also seen by anyone else holding this
        /// config.
        /// </summary>
        private ConnectionConfig Connection = null;
        public GardenaWrapper(ConnectionConfig connection) 
        {
            Connection = connection;
        }

        /// <summary>
        /// Logs in and stores the session token. Returns true only when login succeeded and the
        /// reply carries a token. sessions is non-null whenever the login call returns true, so
        /// reading token here cannot hit a null sessions.
        /// </summary>
        public bool Init(out string response)
        {
            response = "";
            bool result = false;
            SessionTokenResponse answerObject;
            HttpStatusCode statusCode;

            if (Functions.GetUserIdAndSessionToken(Connection, out response, out answerObject, out statusCode))
            {
                if(answerObject.sessions.token != null)
                {
                    Connection.SessionToken = answerObject.sessions.token;
                    result = true;
                }
            }
            return result;
        }
        
       
        
        /// <summary>
        /// Runs the raw login without storing the token on the connection.
        /// </summary>
        public bool GetUserIdAndSessionToken(out string response, out SessionTokenResponse answerObject, out HttpStatusCode statusCode)
        {
            return Functions.GetUserIdAndSessionToken (Connection, out response, out answerObject, out statusCode);
        }
        
       

        public bool GetLocations(out string response, out LocationsResponse locations, out HttpStatusCode statusCode)
        {
            bool result = Functions.GetLocations(Connection, out response, out locations, out statusCode);
            // Only a failure with status 401 leads to a retry; other failures are returned as they
            // are. There is one retry, so a second 401 goes back to the caller. If Init fails,
            // response holds the login reply and statusCode stays 401.
            if (!result && statusCode == HttpStatusCode.Unauthorized)
            {
                // Unauthorized, hence the need to login again to refresh the session token            
                if (Init(out response))
                {
                    // re-try
                    result = Functions.GetLocations(Connection, out response, out locations, out statusCode);
                }
            }
            return result;
        }

        public bool GetDevices(string locationId, out string response, out DevicesResponse devices, out HttpStatusCode statusCode)
        {
            // Same single login-and-retry rule as GetLocations.
            bool result = Functions.GetDevices(Connection, locationId, out response, out devices, out statusCode);
            if (!result && statusCode == HttpStatusCode.Unauthorized)
            {
                // Unauthorized, hence the need to login again to refresh the session token            
                if (Init(out response))
                {
                    // re-try
                    result = Functions.GetDevices(Connection, locationId, out response, out devices, out statusCode);
                }
            }
            return result;
        }

        /// <summary>
        /// Same rule for commands: the task is sent a second time, with the same duration, only
        /// after a successful login.
        /// </summary>
        public bool PerformTask(out string response, Tasks task, string deviceId, string locationId, out HttpStatusCode statusCode, int duration = 0)
        {
            bool result = Functions.TaskPerformed(Connection, task, deviceId, locationId, out response, out statusCode, duration);

            if (!result && statusCode == HttpStatusCode.Unauthorized)
            {
                // Unauthorized, hence the need to login again to refresh the session token            
                if(Init(out response))
                {
                    // re-try
                    result = Functions.TaskPerformed(Connection, task, deviceId, locationId, out response, out statusCode, duration);
                }
            }
            return result;
        }

       

    }
}
