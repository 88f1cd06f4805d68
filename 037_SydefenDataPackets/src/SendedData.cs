 using System.Linq; 
 using System.Runtime.Serialization; 
 using Sydefen.Definitions; 
 using System.Windows; 
 using System.IO; 

namespace Sydefen.DataPackets
{
    /// <summary>
    /// represents the types of data that can be used to query or modify
    /// camera data from an instance of IpCamera Component.
    /// </summary>
    [DataContract]
    public enum SendedData
    {
        /// <summary>
        /// Url of the camera stream
        /// </summary>
        [EnumMember (Value="URL")]
        IpCamUrl,

        /// <summary>
        /// Start/Stop capture frames from network
        /// </summary>
        [EnumMember(Value="PA")]
        StartStop,

        /// <summary>
        /// Path for snapshot
        /// </summary>
        [EnumMember(Value="SP")]
        SnapshotPath,

        /// <summary>
        /// trigger a snapshot to the specified path
        /// </summary>
        [EnumMember(Value="TSP")]
        TriggerSnapshot,
        
        /// <summary>
        /// Discribes a request to send all properties of camera from or to an instance of IPCam Component
        /// </summary>
        [EnumMember(Value="ALL")]        
        All,

        /// <summary>
        /// Motion detected by the camera (the MJPEG decoder's report; no data)
        /// </summary>
        [EnumMember(Value="MO")]
        Motion,

        // The MJPEG decoder's names: its camera settings are the stream's address with user and
        // password, and it sends all its data as All.
        Setting = IpCamUrl,
        SendAllData = All,

        // The MJPEG decoder view's names of the same: the settings with the stream's address
        // (either way) and all settings with the running state.
        UrlReceived = IpCamUrl,
        CameraSettings = All
    }
}
