/*
 * Calls a remote plant-care REST API. Three read calls fetch the user's plants, the user's
 * devices, or the devices of one plant, and one write call records a care action for a plant. Each
 * read builds a path carrying the user credentials and application key as query parameters and
 * sends it through Common.Request. It then rewrites the returned JSON array to fit a wrapper class
 * with a single list member and deserializes it with Common.GetResponseObject. The raw reply text
 * is passed back to the caller for diagnostics.
 */
using Sydefen.Definitions.Koubachi;
using System;

namespace Sydefen.Utils.Koubachi 
{
    static public class Functions
    {
        /// <summary>
        /// Returns true only when the request succeeded and the rewritten text deserialized. If the
        /// request fails, readings stays an empty instance. If the request succeeds but parsing
        /// fails, readings becomes null.
        /// </summary>
        public static bool GetLatestReadings(string plantId, KoubachiLoginData loginData, out string response, out PlantsSmartDevicesResponse readings)
        {
            bool resultValue = false;
            readings = new PlantsSmartDevicesResponse();

            string queryString = "/v2/plants/" + plantId + "/smart_devices.json?user_credentials=" + loginData.UserCredentials + "&app_key=" + loginData.ApplicationKey;

            if (Common.Request(loginData.Connection, queryString, "", out response, RequestTypes.Query))
            {
                // The reply is an array whose elements each wrap one device, and the three
                // replacements fold it into one object holding a device list. For example,
                // [{"device":{"id":"a"}},{"device":{"id":"b"}}] becomes
                // {"device":[{"id":"a"},{"id":"b"}]}.
                string jsonString = response.Replace("[{\"device\":", "{\"device\":[").Replace("}},{\"device\":{", "},{").Replace("}}]", "}]}");

                readings = (PlantsSmartDevicesResponse)Common.GetResponseObject(typeof(PlantsSmartDevicesResponse), jsonString);

                if (Common.CheckSuccsess(readings))
                {
                    resultValue = true;
                }
            }

            return resultValue;
        }

        public static bool GetDevices(KoubachiLoginData loginData, out string response, out SmartDevicesResponse devices)
        {
            bool resultValue = false;
            devices = new SmartDevicesResponse();

            string queryString = "/v2/user/smart_devices.json?user_credentials=" + loginData.UserCredentials + "&app_key=" + loginData.ApplicationKey;

            if (Common.Request(loginData.Connection, queryString, "", out response, RequestTypes.Query))
            {
                // Same rewrite as in GetLatestReadings, which maps the array onto
                // SmartDevicesResponse.device.
                string jsonString = response.Replace("[{\"device\":", "{\"device\":[").Replace("}},{\"device\":{", "},{").Replace("}}]", "}]}");

                devices = (SmartDevicesResponse)Common.GetResponseObject(typeof(SmartDevicesResponse), jsonString);

                if (Common.CheckSuccsess(devices))
                {
                    resultValue = true;
                }
            }

            return resultValue;
        }

        public static bool GetPlants(KoubachiLoginData loginData, out string response, out PlantsResponse plants)
        {
            bool resultValue = false;
            plants = new PlantsResponse();

            string queryString = "/v2/plants.json?user_credentials=" + loginData.UserCredentials + "&app_key=" + loginData.ApplicationKey;

            if (Common.Request(loginData.Connection, queryString, "", out response, RequestTypes.Query))
            {
                // Same rewrite keyed on "plant", so [{"plant":{...}},{"plant":{...}}] becomes
                // {"plant":[{...},{...}]}, matching PlantsResponse.plant.
                string jsonString = response.Replace("[{\"plant\":", "{\"plant\":[").Replace("}},{\"plant\":{", "},{").Replace("}}]", "}]}");

                plants = (PlantsResponse)Common.GetResponseObject(typeof(PlantsResponse), jsonString);

                if (Common.CheckSuccsess(plants))
                {
                    resultValue = true;
                }
            }

            return resultValue;
        }

        /// <summary>
        /// Sends a PUT with a care_action body to the plant's tasks path. It returns the Request
        /// result as is and does not parse the reply.
        /// </summary>
        public static bool TaskPerformed(KoubachiLoginData loginData, Sydefen.Definitions.Koubachi.Tasks task, System.DateTime timeStamp, long plantId, out string response)
        {
            string queryString = "/v2/plants/" + plantId.ToString() + "/tasks.json?user_credentials=" + loginData.UserCredentials + "&app_key=" + loginData.ApplicationKey;

            string taskString = "";
            // A task value with no matching case leaves taskString empty, and the body is then
            // sent with an empty action_type.
            switch (task)
            {
                case Tasks.Calibration_dry: taskString = "calibration.is_dry"; break;
                case Tasks.Calibration_not_dry: taskString = "calibration.is_not_dry"; break;
                case Tasks.Calibration_restarted: taskString = "calibration.restarted"; break;
                case Tasks.Calibration_watered: taskString = "calibration.watered"; break;

                case Tasks.Fertilize_changed: taskString = "fertilize.changed"; break;
                case Tasks.Fertilize_performed: taskString = "fertilize.performed"; break;
                case Tasks.Fertilize_skipped: taskString = "fertilize.skipped"; break;

                case Tasks.PutInLight_performed: taskString = "put_into_light.performed"; break;
                case Tasks.PutInShade_performed: taskString = "put_into_shade.performed"; break;

                case Tasks.Mist_changed: taskString = "mist.changed"; break;
                case Tasks.Mist_performed: taskString = "mist.performed"; break;
                case Tasks.Mist_skipped: taskString = "mist.skipped"; break;

                case Tasks.Cool_performed: taskString = "cool_plant.performed"; break;
                case Tasks.HeatPlant_performed: taskString = "heat_plant.performed"; break;

                case Tasks.Water_changed: taskString = "water.changed"; break;
                case Tasks.Water_Performed: taskString = "water.performed"; break;
            }


            // The time value uses the fixed layout produced by GetTimeString.
            string bodyString = "{\"care_action\":{\"action_type\":\"" + taskString + "\",\"time\":\"" + GetTimeString(timeStamp) + "\"}}";

            return Common.Request(loginData.Connection, queryString, bodyString, out response, RequestTypes.Put);
        }

        /// <summary>
        /// Writes the components as yyyy-MM-ddTHH:mm:ss followed by a literal Z, zero-padded so
        /// that month 3 becomes "03". The components are used as stored, with no time zone
        /// conversion, and fractions of a second are dropped.
        /// </summary>
        private static string GetTimeString(System.DateTime time)
        {
            return time.Year.ToString("D4") + "-" + time.Month.ToString("D2") + "-" + time.Day.ToString("D2") + "T" + time.Hour.ToString("D2") + ":" +  time.Minute.ToString("D2") + ":" + time.Second.ToString("D2") + "Z";   
        }
    }
}
