using Sydefen.Definitions;
using Sydefen.Definitions.Nanoleaf;
using Sydefen.Utils.NetworkAndWebClasses;
using Sydefen.ComponentUtils.Nanoleaf.AuthorizeResponse;
using Sydefen.ComponentUtils.Nanoleaf.ControllerInfoResponse;
using Sydefen.ComponentUtils.Nanoleaf.ValueResponse;
using Sydefen.ComponentUtils.Nanoleaf.TrueFalseResponse;
using System.Net;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Nanoleaf
{
    public static class Functions
    {
        // This function is to request an authentication token. The controller must be set in pairing mode before you can request an authentication token.
        public static bool Authorize(ConnectionConfig connection, out string token, out string response, out string error, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            error = "";
            response = "";
            // token stays empty unless a parsed body arrives, so every failure path returns false
            // with an empty token.
            token = "";
            bool isOK = false;

            string uri = connection.Server + ":16021/api/v1/new";
            if (!uri.StartsWith("http"))
            {
                uri = "http://" + uri;
            }

            // POST with no body. Timeout is scaled by 1000, so a Timeout of 5 is passed as 5000.
            // The status code is not checked here; only Request's own result and the parsed body
            // decide success.
            if (Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request(uri, null, null, null, connection.Timeout * 1000, WebRequestTypes.POST, QueryFormat.HTML, out response, out statusCode, out error))
            {
                try
                {
                    // The type is written as AuthorizeResponse.AuthorizeResponse because the
                    // namespace and the class share a name.
                    AuthorizeResponse.AuthorizeResponse result = AuthorizeResponse.AuthorizeResponse.FromJson(response);
                    if (result != null)
                    {
                        // A body such as {} still parses to a non-null object, so the method
                        // returns true with token and AuthenticationToken set to null.
                        token = result.AuthToken;
                        // Storing the token on the shared connection is what lets GetState,
                        // SetState and the effects calls build their URIs afterwards.
                        connection.AuthenticationToken = result.AuthToken;
                        isOK = true;
                    }
                }
                catch // invalid JSON String
                { }
            }

            // On false, response and statusCode still hold whatever Request returned, so the
            // caller can inspect the raw reply.
            return isOK;
        }

        // Gets all the information about the controller.
        public static bool GetControlerInfo(ConnectionConfig connection, out ControllerInfoResponse.ControllerInfoResponse info, out string response, out string error, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            error = "";
            response = "";
            // If parsing throws, info keeps this empty instance. If the body is the JSON literal
            // null, info becomes null and the method returns false.
            info = new ControllerInfoResponse.ControllerInfoResponse();
            bool isOK = false;

            // Before any token is set, this URI ends in "/api/v1/" followed by whatever
            // AuthenticationToken holds, with no token segment of its own.
            string uri = connection.Server + ":16021/api/v1/" + connection.AuthenticationToken;
            if (!uri.StartsWith("http"))
            {
                uri = "http://" + uri;
            }

            if (Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request(uri, null, null, null, connection.Timeout * 1000, WebRequestTypes.GET, QueryFormat.HTML, out response, out statusCode, out error))
            {
                try
                {
                    info = ControllerInfoResponse.ControllerInfoResponse.FromJson(response);
                    if (info != null)
                    {
                        isOK = true;
                    }
                }
                catch // invalid JSON String
                { }
            }
            return isOK;
        }

        // Turn the panels on and off, or find out whether they’re on or not.
        public enum StateTypes
        {
            OnOff,
            Brightness,
            Hue,
            Satturation,
            ColorTemperature,
            // The names the component gives the same states.
            State_On = OnOff,
            State_Brightness = Brightness,
            State_Hue = Hue,
            State_Saturation = Satturation,
            State_ColorTemperature = ColorTemperature
        }
        public static bool GetState(ConnectionConfig connection, StateTypes type, out object state, out string response, out string error, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            error = "";
            response = "";
            state = null;
            bool isOK = false;

            // "on" is also the fallback for any value outside the enum, for example (StateTypes)9.
            string stateType = "on";
            switch (type)
            {
                case StateTypes.OnOff:
                    stateType = "on";
                    break;
                case StateTypes.Brightness:
                    stateType = "brightness";
                    break;
                case StateTypes.Hue:
                    stateType = "hue";
                    break;
                case StateTypes.Satturation:
                    stateType = "sat";
                    break;
                case StateTypes.ColorTemperature:
                    stateType = "ct";
                    break;
            }

            string uri = connection.Server + ":16021/api/v1/" + connection.AuthenticationToken + "/state/" + stateType;
            if (!uri.StartsWith("http"))
            {
                uri = "http://" + uri;
            }

            if (Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request(uri, null, null, null, connection.Timeout * 1000, WebRequestTypes.GET, QueryFormat.HTML, out response, out statusCode, out error))
            {
                try
                {
                    // OnOff and State_On replies carry a boolean value, while every other type
                    // carries a number with max and min, so each needs its own response class.
                    if (type == StateTypes.OnOff)
                    {
                        TrueFalseResponse.TrueFalseResponse result = TrueFalseResponse.TrueFalseResponse.FromJson(response);
                        if (result != null)
                        {
                            // state receives a boxed bool?, which may be null if the reply had no
                            // "value" key even though isOK becomes true.
                            state = result.Value;
                            isOK = true;
                        }

                    }
                    else
                    {
                        ValueResponse.ValueResponse result = ValueResponse.ValueResponse.FromJson(response);
                        if (result != null)
                        {
                            // state receives a boxed long?; the max and min in the reply are
                            // dropped.
                            state = result.Value;
                            isOK = true;
                        }
                    }
                }
                catch // invalid JSON String
                { }
            }

            return isOK;
        }


        // Turn the panels on and off, or find out whether they’re on or not.
        public static bool SetState(ConnectionConfig connection, StateTypes type, object state, out string response, out string error, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            error = "";
            response = "";
            bool isOK = false;

            // Unlike GetState, the state name goes into the JSON body, and the path ends at
            // "/state".
            string uri = connection.Server + ":16021/api/v1/" + connection.AuthenticationToken + "/state";
            if (!uri.StartsWith("http"))
            {
                uri = "http://" + uri;
            }


            string stateType = "on";
            switch (type)
            {
                case StateTypes.OnOff:
                    stateType = "on";
                    break;
                case StateTypes.Brightness:
                    stateType = "brightness";
                    break;
                case StateTypes.Hue:
                    stateType = "hue";
                    break;
                case StateTypes.Satturation:
                    stateType = "sat";
                    break;
                case StateTypes.ColorTemperature:
                    stateType = "ct";
                    break;
            }

            // Brightness 50 gives {"brightness":{"value":50}}. OnOff true gives
            // {"on":{"value":true}}; ToLower is needed because bool.ToString yields "True", which
            // is not a JSON literal.
            string data = "{\"" + stateType + "\":{\"value\":" + state.ToString().ToLower() + "}}";

            //On [next JSON]:{“value”:true}
            Dictionary<string, string> headers = new Dictionary<string, string>
            {
                { "User-Agent", "PostmanRuntime/7.28.4" },
                { "DisableExpect100Continue", "true" }
            };
            if (Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request(uri, null, headers, data, connection.Timeout * 1000, WebRequestTypes.PUT, QueryFormat.HTML, out response, out statusCode, out error))
            {
                    // Only 204 counts as success, so any other status, even 200, returns false.
                    isOK = (statusCode == HttpStatusCode.NoContent);
            }

            return isOK;
        }






        // Sets the color for all modules via the given Dictionary
        internal static bool SetStaticColor(ConnectionConfig connection, Dictionary<int, Definitions.Nanoleaf.PanelData> colorData, out string response, out string error, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            error = "";
            response = "";
            bool isOK = false;

            string uri = connection.Server + ":16021/api/v1/" + connection.AuthenticationToken + "/effects";
            if (!uri.StartsWith("http"))
            {
                uri = "http://" + uri;
            }


            // animData starts with the number of panels, followed by one entry per dictionary key.
            string palette = string.Format("{0}", colorData.Count);
            bool loop = false;
            string animType = "static";
            // Panels are written in the dictionary's enumeration order.
            foreach (int panel in colorData.Keys)
            {
                // These values apply to a panel that does not blink; a blinking panel overwrites
                // them.
                int TransitionTime = 1;
                int BlinkinTerval = 0;
                if (colorData[panel].Blink)
                {
                    // Once any panel blinks, the whole write becomes a looping "custom" animation.
                    // The flags are never reset, so steady panels in the same call are sent inside
                    // that loop too.
                    loop = true;
                    animType = "custom";
                    TransitionTime = 2;
                    BlinkinTerval = colorData[panel].BlinkInterval;
                }

                // Each panel appends its id, then a count, then groups of five numbers: red,
                // green, blue, a literal 0 and the interval. The count is 1 for a steady panel and
                // 2 for a blinking one, matching the number of groups appended. For example,
                // steady panel 3 in red and panel 7 blinking blue with interval 10 give "2 3 1 255
                // 0 0 0 0 7 2 0 0 255 0 10 0 0 0 0 10".
                palette += string.Format(" {0} {1} {2} {3} {4} 0 {5}", panel, TransitionTime, colorData[panel].Red, colorData[panel].Green, colorData[panel].Blue, BlinkinTerval);

                // Deactivate display
                if (colorData[panel].Blink)
                {
                    // The second group is all dark, so a blinking panel alternates between its
                    // colour and off, holding each for BlinkInterval.
                    palette += string.Format(" 0 0 0 0 {0}", BlinkinTerval);
                }
            }

            // An empty dictionary yields animData "0", animType "static" and loop false.
            string data = "{\"write\" : {" +
                                        "\"command\" : \"display\", " +
                                        "\"animType\": \"" + animType + "\"," +
                                        "\"animData\": \"" + palette + "\"," +
                                        "\"loop\": " + loop.ToString().ToLower() + "," +
                                        "\"palette\": []," +
                                        "\"colorType\": \"HSB\"" +
                                        "}}";


            Dictionary<string, string> headers = new Dictionary<string, string>
            {
                { "User-Agent", "PostmanRuntime/7.28.4" },
                { "DisableExpect100Continue", "true" }
            };
            if (Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request(uri, null, headers, data, connection.Timeout * 1000, WebRequestTypes.PUT, QueryFormat.HTML, out response, out statusCode, out error))
            {
                // As in SetState, success requires exactly 204.
                isOK = (statusCode == HttpStatusCode.NoContent);
            }

            return isOK;
        }


        // Activate the applied effect by its Name
        public static bool SetEffect(ConnectionConfig connection, string effect, out string response, out string error, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            error = "";
            response = "";
            bool isOK = false;

            string uri = connection.Server + ":16021/api/v1/" + connection.AuthenticationToken + "/effects";
            if (!uri.StartsWith("http"))
            {
                uri = "http://" + uri;
            }


            // Passing Sunset as the effect name gives {"select":"Sunset"}; the name is inserted
            // exactly as given.
            string data = "{\"select\":\"" + effect + "\"}";


            Dictionary<string, string> headers = new Dictionary<string, string>
            {
                { "User-Agent", "PostmanRuntime/7.28.4" },
                { "DisableExpect100Continue", "true" }
            };
            if (Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request(uri, null, headers, data, connection.Timeout * 1000, WebRequestTypes.PUT, QueryFormat.HTML, out response, out statusCode, out error))
            {
                isOK = (statusCode == HttpStatusCode.NoContent);
            }

            return isOK;
        }

        // Sets the brightness of the panels
        public static bool EffectsList(ConnectionConfig connection, byte brightness, out string response, out string error, out HttpStatusCode statusCode)
        {
            // The code writes only brightness, to /state, and does not read or change the effect
            // list.
            statusCode = HttpStatusCode.OK;
            error = "";
            response = "";
            bool isOK = false;

            string uri = connection.Server + ":16021/api/v1/" + connection.AuthenticationToken + "/state";
            if (!uri.StartsWith("http"))
            {
                uri = "http://" + uri;
            }

            // The doubled braces are string.Format escapes, so 80 becomes
            // {"brightness":{"value":80}}. Because the parameter is a byte, the value sent is
            // limited to 0–255.
            string data = string.Format("{{\"brightness\":{{\"value\":{0}}}}}", brightness);

            // This call sends no extra headers, unlike SetState, which PUTs to the same path.
            if (Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request(uri, null, null, data, connection.Timeout * 1000, WebRequestTypes.PUT, QueryFormat.HTML, out response, out statusCode, out error))
            {
                isOK = (statusCode == HttpStatusCode.NoContent);
            }


            return isOK;
        }

        public static bool GetStructureUserSession(ConnectionConfig connection, out string response, out string error, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            error = "";
            response = "";

            return false;
        }
    }
}
