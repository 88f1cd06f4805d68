/*
 * Wraps zone commands of the server's JSON API as static methods. Each method builds a query
 * string, sends it with DigitalStromCommon.Request over session.Connection and reports success as
 * a bool. Every method reads the connection and SessionToken from the session it is given. Every
 * method passes the raw reply back through response, even when it returns false. The name, scene
 * and simple replies are read through GetResponseObject and CheckSuccsess. The heating and sensor
 * replies go through the FromJson methods of their model classes, and parse errors there are
 * logged and swallowed.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.DigitalStrom;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.DigitalStrom
{
    public static class ZoneFunctions
    {
        /// <summary>
        /// Group ids that CallScene accepts without change; only CallScene reads this table. A
        /// groupID that is not a key, including -1, makes CallScene send zone id 0 instead of the
        /// caller's zone. The keys are not contiguous: 6 and 7 are absent, and 0x30 and 0x40 lie
        /// above the 1 to 12 run.
        /// </summary>
        private static Dictionary<int, string> Groups = new Dictionary<int, string> {
            {0x01, "Lights" },
            {0x02, "Blinds" },
            {0x03, "Heating" },
            {0x04, "Audio" },
            {0x05, "Video" },
            {0x08, "Joker" },
            {0x09, "Cooling" },
            {0x0A, "Ventilation" },
            {0x0B, "Window" },
            {0x0C, "Recirculation" },
            {0x40, "ApartmentVentilation" },
            {0x30, "TemperatureControl" }
        };

        /// <summary>
        /// Looks up a zone's name. zoneName starts as "" so the out value is set on every path. The
        /// method returns true only when the request succeeds, the reply reports ok, and both Data
        /// and Data.Name are present.
        /// </summary>
        public static bool GetName(int zoneId, out string zoneName, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;

            zoneName = "";

            string command = $"zone/getName?id={zoneId}&token={session.SessionToken}";

            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                var resp = (ZoneGetNameResponse)DigitalStromCommon.GetResponseObject(typeof(ZoneGetNameResponse), response);

                if (DigitalStromCommon.CheckSuccsess(resp) && resp.Data != null && resp.Data.Name != null)
                {
                    zoneName = resp.Data.Name;

                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Sets one temperature of a zone. mode becomes the query parameter name. value is rounded
        /// to one decimal, formatted with the current culture, and any comma is replaced by a dot.
        /// For example, mode "Comfort" and 21.46f on a German-culture machine give
        /// "&amp;Comfort=21,5", which becomes "&amp;Comfort=21.5".
        /// </summary>
        public static bool Zone_SetdHeatingControlValues(int zoneId, string mode, float value, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;

            string command = $"zone/setTemperatureControlValues?id={zoneId}&{mode}={Math.Round(value, 1).ToString().Replace(",",".")}&token={session.SessionToken}";

            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                if (DigitalStromCommon.Request(session.Connection, command, out response))
                {
                    var resp = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                    result = DigitalStromCommon.CheckSuccsess(resp);
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the per-mode temperatures of a zone. data starts as an empty object, so the caller
        /// never receives null. It is replaced by the parsed reply only when the reply parses and
        /// reports ok, and only then does the method return true.
        /// </summary>
        public static bool Zone_ReadHeatingControlValues(int zoneId, out ZoneHeatingControlValues.ZoneHeatingControlValues data, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;

            data = new ZoneHeatingControlValues.ZoneHeatingControlValues();

            string command = $"zone/getTemperatureControlValues?id={zoneId}&token={session.SessionToken}";
            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                ZoneHeatingControlValues.ZoneHeatingControlValues resp = null;

                // A reply that does not fit the model throws here. The exception is logged with
                // the raw response and swallowed, which leaves resp null so the method returns
                // false.
                try
                {
                    resp = ZoneHeatingControlValues.ZoneHeatingControlValues.FromJson(response);
                }
                catch (Exception exp)
                {
                    SimpleTrace.Error("Digitalstrom Zone_ReadHeatingControlValues() Exception:" + exp.Message + "\r\n Response was " + response);
                }

                if (resp != null)
                {
                    if (resp.Ok)
                    {
                        data = resp;
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same flow as Zone_ReadHeatingControlValues, against the status endpoint: an empty status
        /// object on failure, and the parsed one when the reply parses and reports ok.
        /// </summary>
        public static bool Zone_ReadHeatingControlStatus(int zoneId, out ZoneHeatingControlStatus.ZoneHeatingControlStatus data, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;

            data = new ZoneHeatingControlStatus.ZoneHeatingControlStatus();

            string command = $"zone/getTemperatureControlStatus?id={zoneId}&token={session.SessionToken}";
            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                ZoneHeatingControlStatus.ZoneHeatingControlStatus resp = null;

                try
                {
                    resp = ZoneHeatingControlStatus.ZoneHeatingControlStatus.FromJson(response);
                }
                catch (Exception exp)
                {
                    SimpleTrace.Error("Digitalstrom Zone_ReadHeatingControlStatus() Exception:" + exp.Message + "\r\n Response was " + response);
                }

                if (resp != null)
                {
                    if (resp.Ok)
                    {
                        data = resp;
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same flow again for the controller configuration, read from the
        /// getTemperatureControlConfig2 endpoint into ZoneHeatingConfiguration.
        /// </summary>
        public static bool Zone_ReadHeatingConfiguration(int zoneId, out ZoneHeatingData.ZoneHeatingConfiguration data, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;

            data = new ZoneHeatingData.ZoneHeatingConfiguration();

            string command = $"zone/getTemperatureControlConfig2?id={zoneId}&token={session.SessionToken}";
            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                ZoneHeatingData.ZoneHeatingConfiguration resp = null;

                try
                {
                    resp = ZoneHeatingData.ZoneHeatingConfiguration.FromJson(response);
                }
                catch (Exception exp)
                {
                    SimpleTrace.Error("Digitalstrom Zone_ReadHeatingConfiguration() Exception:" + exp.Message + "\r\n Response was " + response);
                }

                if (resp != null)
                {
                    if (resp.Ok)
                    {
                        data = resp;
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the sensor values of a zone. Unlike the other readers, values takes the parsed
        /// reply as soon as it reports ok. The method still returns true only if the id in the
        /// reply equals zoneId. For zoneId 5 and a reply with id 7, values holds zone 7's data and
        /// the result is false.
        /// </summary>
        public static bool Zone_ReadSensorValues(int zoneId, out ZoneSensorValues.ZoneSensorValues values, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;

            values = new ZoneSensorValues.ZoneSensorValues();

            string command = $"zone/getSensorValues?id={zoneId}&token={session.SessionToken}";
            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                ZoneSensorValues.ZoneSensorValues resp = null;

                try
                {
                    resp = ZoneSensorValues.ZoneSensorValues.FromJson(response);
                }
                catch (Exception exp)
                {
                    SimpleTrace.Error("Digitalstrom Zone_ReadSensorValues() Exception:" + exp.Message + "\r\n Response was " + response);
                }

                if (resp != null)
                {
                    if (resp.Ok)
                    {
                        values = resp;
                        result = (zoneId == resp.Result.Id);
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Calls a scene in a zone, optionally limited to a group. The query is built in a fixed
        /// order: id and sceneNumber, then groupID unless it is -1, then groupName unless it equals
        /// "", then the token last. For example, groupID 1 keeps the zone and adds
        /// "&amp;groupID=1". groupID 7 is not in Groups, so id becomes 0 and "&amp;groupID=7" is
        /// still added. groupID -1 gives id 0 and no groupID parameter.
        /// </summary>
        public static bool CallScene(int zoneId, int groupID, string groupName, byte sceneNumber, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;

            if (Groups.ContainsKey(groupID) == false)
            {
                zoneId = 0; //Auswahl für den ganzen Appartment
            }

            string command = $"zone/callScene?id={zoneId}&sceneNumber={sceneNumber}";

            if (groupID != -1)
            {
                //Gruppe als Zahl
                command += $"&groupID={groupID}";
            }

            // A null groupName is not equal to "", so it is appended and interpolates as an empty
            // groupName value; pass "" to leave the parameter out.
            if(groupName != "")
            {
                //Gruppe als Name
                command += $"&groupName={groupName}";
            }

            //immer auszuführen bei sicherens Aufrufen von digitalstrom
            command += $"&token={session.SessionToken}";

            if(DigitalStromCommon.Request(session.Connection, command, out response))
            {
                var resp = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(resp);
            }

            return result;
        }

        /// <summary>
        /// Saves a scene, building the query the same way as CallScene except that zoneId is always
        /// sent as given, with no check against Groups.
        /// </summary>
        public static bool SaveScene(int zoneId, int groupID, string groupName, byte sceneNumber, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;

            string command = $"zone/saveScene?id={zoneId}&sceneNumber={sceneNumber}";

            if (groupID != -1)
            {
                //Gruppe als Zahl
                command += $"&groupID={groupID}";
            }

            if (groupName != "")
            {
                //Gruppe als Name
                command += $"&groupName={groupName}";
            }

            //immer auszuführen bei sicherens Aufrufen von digitalstrom
            command += $"&token={session.SessionToken}";

            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                var resp = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(resp);
            }

            return result;
        }

        /// <summary>
        /// Undoes a scene call with the same query rules as SaveScene; zoneId is not replaced for
        /// unknown groups.
        /// </summary>
        public static bool UndoScene(int zoneId, int groupID, string groupName, byte sceneNumber, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;

            string command = $"zone/undoScene?id={zoneId}&sceneNumber={sceneNumber}";

            if (groupID != -1)
            {
                //Gruppe als Zahl
                command += $"&groupID={groupID}";
            }

            if (groupName != "")
            {
                //Gruppe als Name
                command += $"&groupName={groupName}";
            }

            //immer auszuführen bei sicherens Aufrufen von digitalstrom
            command += $"&token={session.SessionToken}";

            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                var resp = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(resp);
            }

            return result;
        }

        /// <summary>
        /// Reads a scene's name with the same group parameters as SaveScene. The reply has the same
        /// ok, message and result.name shape as a zone name, so it reuses ZoneGetNameResponse.
        /// sceneName stays "" unless ok, Data and Data.Name are all present.
        /// </summary>
        public static bool GetSceneName(int zoneId, int groupID, string groupName, byte sceneNumber, out string sceneName, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;

            sceneName = "";

            string command = $"zone/sceneGetName?id={zoneId}&sceneNumber={sceneNumber}";

            if (groupID != -1)
            {
                //Gruppe als Zahl
                command += $"&groupID={groupID}";
            }

            if (groupName != "")
            {
                //Gruppe als Name
                command += $"&groupName={groupName}";
            }

            //immer auszuführen bei sicherens Aufrufen von digitalstrom
            command += $"&token={session.SessionToken}";

            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                var resp = (ZoneGetNameResponse)DigitalStromCommon.GetResponseObject(typeof(ZoneGetNameResponse), response);

                if (DigitalStromCommon.CheckSuccsess(resp) && resp.Data != null && resp.Data.Name != null)
                {
                    sceneName = resp.Data.Name;

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Lists the scene numbers reachable in a zone. sceneList starts empty. It is replaced by a
        /// new list built from the reply's Scenes only when ok, Data and Scenes are all present.
        /// The caller therefore gets a list that is separate from the response object and is never
        /// null.
        /// </summary>
        public static bool GetReachableScenes(int zoneId, out List<byte> sceneList, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;

            sceneList = new List<byte>();

            string command = $"zone/getReachableScenes?id={zoneId}&token={session.SessionToken}";

            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                var resp = (ZoneGetReachableScenesResponse)DigitalStromCommon.GetResponseObject(typeof(ZoneGetReachableScenesResponse), response);

                if (DigitalStromCommon.CheckSuccsess(resp) && resp.Data != null && resp.Data.Scenes != null)
                {
                    sceneList = new List<byte>(resp.Data.Scenes);

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Sets an output value for a zone or group. value is a byte, so only 0 to 255 can be sent;
        /// the group parameters and token follow the same rules as SaveScene.
        /// </summary>
        public static bool SetValue(int zoneId, int groupID, string groupName, byte value, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;

            string command = $"zone/setValue?id={zoneId}&value={value}";

            if (groupID != -1)
            {
                //Gruppe als Zahl
                command += $"&groupID={groupID}";
            }

            if (groupName != "")
            {
                //Gruppe als Name
                command += $"&groupName={groupName}";
            }

            //immer auszuführen bei sicherens Aufrufen von digitalstrom
            command += $"&token={session.SessionToken}";

            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                var resp = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(resp);
            }

            return result;
        }

        /// <summary>
        /// Pushes a sensor reading into a zone. Unlike Zone_SetdHeatingControlValues, the value is
        /// not rounded: it is formatted with the current culture and any comma is replaced by a
        /// dot, so 21.5f becomes "21.5" in either culture. There is no groupName parameter, only
        /// groupID when it is not -1.
        /// </summary>
        public static bool PushSensorValue(int zoneId, int groupID, byte sensorType, float value, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;

            string command = $"zone/pushSensorValue?id={zoneId}&sensorType={sensorType}&sensorValue={value.ToString().Replace(",", ".")}";

            if (groupID != -1)
            {
                //Gruppe als Zahl
                command += $"&groupID={groupID}";
            }

            //immer auszuführen bei sicherens Aufrufen von digitalstrom
            command += $"&token={session.SessionToken}";

            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                var resp = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(resp);
            }

            return result;
        }



    }
}
