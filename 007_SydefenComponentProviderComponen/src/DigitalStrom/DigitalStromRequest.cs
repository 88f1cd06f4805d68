/*
 * Holds the parameters of one DigitalStrom request as plain public fields with no behavior.
 */
namespace Sydefen.ComponentProvider.Components.DigitalStrom
{
    class DigitalStromRequest
    {
        public DigitalStromRequestTypes requestType ;
        public byte SceneId;
        public byte SensorType;
        /// <summary>
        /// ZoneId and GroupId start at -1, Value at float.MinValue and strings empty, so unset
        /// fields differ from 0; SceneId and SensorType start at 0.
        /// </summary>
        public int ZoneId = -1;
        public int GroupId = -1;
        public string DeviceDsuid = "";
        public float Value = float.MinValue;
        public string channelName = "";
        public string meterId = "";
        public string actionOrStateId = "";
        public string actionOrStateName = "";
        public string stateSetString = "";
        public string stateOwner = "";
        public string controlName = "";
    }
}
