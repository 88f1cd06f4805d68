using System.Collections.Generic;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.Casambi
{
    /// <summary>
    /// Each REST helper returns true only when the request succeeds and the body deserialises to a
    /// non-null object. A malformed body throws to the caller.
    /// </summary>
    public static class Functions
    {

        /// <summary>
        /// Function reads the network structure using a UserSession token.
        /// When this function is called a new session token is created, and all currently opened
        /// sessions get closed.
        /// </summary>
        /// <param name="connection">the connection config</param>
        /// <param name="response">the full response string</param>
        /// <param name="structure">the network strucure as object</param>
        /// <param name="error">error description if something went wrong</param>
        /// <param name="statusCode">HTTP status code response</param>
        /// <returns>true on success, otherwise false</returns>
        public static bool GetStructureUserSession(Sydefen.Definitions.Casambi.ConnectionConfig connection, out string response, out Casambi.UserStructure.UserStructure structure, out string error, out System.Net.HttpStatusCode statusCode)
        {
            statusCode = System.Net.HttpStatusCode.OK;
            error = "";
            response = "";
            bool ret = false;
            structure = null;


            string url = connection.Server + "/users/session";
            if (!url.StartsWith("http")) url = "http://" + url;

            Dictionary<string, string> header = new Dictionary<string, string>()
            {
                { "X-Casambi-Key", "YOUR_CASAMBI_API_KEY" }
            };

            // Serialised with Newtonsoft, so credentials are JSON-escaped; null credentials are
            // sent as empty strings.
            string contentStr = JsonConvert.SerializeObject(new { email = connection.User ?? "", password = connection.Password ?? "" });
            // Connection.Timeout is in seconds, and the request helper expects milliseconds.
            if (Utils.NetworkAndWebClasses.WebRequests.Request(url, null, header, contentStr, connection.Timeout * 1000, Definitions.WebRequestTypes.post, Definitions.QueryFormat.None, out response, out statusCode, out error))
            {
                structure = Casambi.UserStructure.UserStructure.FromJson(response);
                // Stored on the shared connection object, so the wrapper's later REST calls and
                // websocket open messages use this session.
                if (structure != null) connection.SessionToken = structure.SessionId;
                ret = structure !=null;
            }

            return ret;
        }

        /// <summary>
        /// Function reads the network structure using deprecated authentication method - Network Session Tokens
        /// </summary>
        /// <param name="connection">the connection config</param>
        /// <param name="response">the full response string</param>
        /// <param name="structure">the network strucure as object</param>
        /// <param name="error">error description if something went wrong</param>
        /// <param name="statusCode">HTTP status code response</param>
        /// <returns>true on success, otherwise false</returns>
        public static bool GetStructureNetworkSession(Sydefen.Definitions.Casambi.ConnectionConfig connection, out string response, out Dictionary<string, Casambi.NetworksStructure.Network> structure, out string error, out System.Net.HttpStatusCode statusCode)
        {
            statusCode = System.Net.HttpStatusCode.OK;
            error = "";
            response = "";
            bool ret = false;
            structure = null;

            string url = connection.Server + "/networks/session";
            if (!url.StartsWith("http")) url = "http://" + url;
            
            Dictionary<string, string> header = new Dictionary<string, string>()
            {
                { "X-Casambi-Key", "YOUR_CASAMBI_API_KEY" }
            };

            string contentStr = JsonConvert.SerializeObject(new { email = connection.User ?? "", password = connection.Password ?? "" });
            if (Utils.NetworkAndWebClasses.WebRequests.Request(url, null, header, contentStr, connection.Timeout * 1000, Definitions.WebRequestTypes.post, Definitions.QueryFormat.None, out response, out statusCode, out error))
            {
                structure = Casambi.NetworksStructure.Network.FromJson(response);
                if (structure != null)
                {
                    // Cleared before refilling, so a network missing from the new response loses
                    // its old token.
                    connection.NetworkSessionTokens.Clear();

                    foreach (Casambi.NetworksStructure.Network net in structure.Values)
                    {
                        // If an id appears more than once, the last entry's token wins; without
                        // this check, Add would throw.
                        if (connection.NetworkSessionTokens.ContainsKey(net.Id))
                            connection.NetworkSessionTokens[net.Id] = net.SessionId;
                        else
                            connection.NetworkSessionTokens.Add(net.Id, net.SessionId);
                    }
                }

                ret = structure !=null;
            }

            return ret;
        }

        /// <summary>
        /// gets the details of the network (name of network, color and icon)
        /// </summary>
        /// <param name="networkId">the network id</param>
        /// <param name="connection">the connection config</param>
        /// <param name="response">the full response string</param>
        /// <param name="network">the network detail object</param>
        /// <param name="error">error description if something went wrong</param>
        /// <param name="statusCode">HTTP status code response</param>
        /// <returns>true on success, otherwise false</returns>
        public static bool GetNetworkDetails(string networkId, Sydefen.Definitions.Casambi.ConnectionConfig connection, out string response, out Casambi.NetworkDetails.NetworkDetails network, out string error, out System.Net.HttpStatusCode statusCode)
        {
            statusCode = System.Net.HttpStatusCode.OK;
            error = "";
            response = "";
            bool ret = false;
            network = null;

            string url = connection.Server + "/networks/" + networkId;
            if (!url.StartsWith("http")) url = "http://" + url;

            // Unlike the session calls, these GETs authenticate with the network's own session
            // token.
            Dictionary<string, string> header = new Dictionary<string, string>()
            {
                { "X-Casambi-Key", connection.ApiKey },
                { "X-Casambi-Session", connection.GetSessionToken(networkId) }
            };

            // Stays null because a GET carries no body.
            string? contentStr = null; //POST ONLY

            if (Utils.NetworkAndWebClasses.WebRequests.Request(url, null, header, contentStr, connection.Timeout * 1000, Definitions.WebRequestTypes.get, Definitions.QueryFormat.None, out response, out statusCode, out error))
            {
                network = Casambi.NetworkDetails.NetworkDetails.FromJson(response);
                ret = network != null;
            }

            return ret;
        }

        /// <summary>
        /// Gets the state of the network
        /// </summary>
        /// <param name="networkId">the network id</param>
        /// <param name="connection">the connection config</param>
        /// <param name="response">the full response string</param>
        /// <param name="state">the state as object</param>
        /// <param name="error">error description if something went wrong</param>
        /// <param name="statusCode">HTTP status code response</param>
        /// <returns></returns>
        public static bool GetNetworkState(string networkId, Sydefen.Definitions.Casambi.ConnectionConfig connection, out string response, out Casambi.NetworkState.NetworkState state, out string error, out System.Net.HttpStatusCode statusCode)
        {
            statusCode = System.Net.HttpStatusCode.OK;
            error = "";
            response = "";
            bool ret = false;
            state = null;

            string url = connection.Server + "/networks/" + networkId + "/state";
            if (!url.StartsWith("http")) url = "http://" + url;

            Dictionary<string, string> header = new Dictionary<string, string>()
            {
                { "X-Casambi-Key", connection.ApiKey },
                { "X-Casambi-Session", connection.GetSessionToken(networkId) }
            };

            string? contentStr = null; //POST ONLY

            if (Utils.NetworkAndWebClasses.WebRequests.Request(url, null, header, contentStr, connection.Timeout * 1000, Definitions.WebRequestTypes.get, Definitions.QueryFormat.None, out response, out statusCode, out error))
            {
                state = Casambi.NetworkState.NetworkState.FromJson(response);
                ret = state != null;
            }

            return ret;
        }

        /// <summary>
        /// Gets the state of an unit
        /// </summary>
        /// <param name="networkId">the network id</param>
        /// <param name="unitId">the unit id</param>
        /// <param name="connection">the connection config</param>
        /// <param name="response">the full response string</param>
        /// <param name="unit">the unit state object</param>
        /// <param name="error">error description if something went wrong</param>
        /// <param name="statusCode">HTTP status code response</param>
        /// <returns>true on success, otherwise false</returns>
        public static bool GetUnitDetails(string networkId, string unitId, Sydefen.Definitions.Casambi.ConnectionConfig connection, out string response, out Casambi.UnitState.UnitState unit, out string error, out System.Net.HttpStatusCode statusCode)
        {
            statusCode = System.Net.HttpStatusCode.OK;
            error = "";
            response = "";
            bool ret = false;
            unit = null;

            string url = connection.Server + "/networks/" + networkId + "/units/" + unitId + "/state";
            if (!url.StartsWith("http")) url = "http://" + url;

            Dictionary<string, string> header = new Dictionary<string, string>()
            {
                { "X-Casambi-Key", connection.ApiKey },
                { "X-Casambi-Session", connection.GetSessionToken(networkId) }
            };

            string? contentStr = null; //POST ONLY

            if (Utils.NetworkAndWebClasses.WebRequests.Request(url, null, header, contentStr, connection.Timeout * 1000, Definitions.WebRequestTypes.get, Definitions.QueryFormat.None, out response, out statusCode, out error))
            {
                unit = Casambi.UnitState.UnitState.FromJson(response);
                ret = unit != null;
            }

            return ret;
        }


    }
}
