/*
 * Builds one set of login data in the constructor and binds it to the static calls in Functions.
 * Callers can then fetch plants, devices and readings, or record a task, without passing
 * credentials each time. Every method forwards its arguments and returns the Functions result
 * unchanged.
 */
using Sydefen.Definitions.Koubachi;

namespace Sydefen.Utils.Koubachi
{
    public class KoubachiWrapper
    {
        KoubachiLoginData LoginData;

        public KoubachiWrapper(string server, int timeout, string userCred, string appKey)
        {
            LoginData = new KoubachiLoginData(server, timeout, userCred, appKey); 
        }

        public bool GetLatestReadings(string plantId, out string response, out PlantsSmartDevicesResponse readings) 
        {
            return Functions.GetLatestReadings(plantId, LoginData, out response, out readings);
        }

        public bool GetDevices(out string response, out SmartDevicesResponse devices)
        {
            return Functions.GetDevices(LoginData, out response, out devices);
        }

        public bool GetPlants(out string response, out PlantsResponse plants)
        {
            return Functions.GetPlants(LoginData, out response, out plants);
        }


        /// <summary>
        /// The argument order here differs from Functions.TaskPerformed, where timeStamp comes
        /// before plantId.
        /// </summary>
        public bool PerformTask(out string response, Tasks task, long plantId, System.DateTime timeStamp)
        {
            return Functions.TaskPerformed(LoginData, task, timeStamp, plantId, out response);
        }
    }
}
