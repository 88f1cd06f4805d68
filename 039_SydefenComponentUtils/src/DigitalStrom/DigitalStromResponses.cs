using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DigitalStrom
{
    /// <summary>
    /// An answer that carries only its success and message.
    /// </summary>
    [DataContract]
    public class SimpleResponse : IResponse
    {
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// A device of apartment/getDevices.
    /// </summary>
    [DataContract]
    public class DeviceData
    {
        [DataMember(Name = "id")]
        public string id { get; set; }
        [DataMember(Name = "dSUID")]
        public string dSUID { get; set; }
        [DataMember(Name = "name")]
        public string name { get; set; }
        [DataMember(Name = "zoneID")]
        public int zoneID { get; set; }
        [DataMember(Name = "isPresent")]
        public bool isPresent { get; set; }
        [DataMember(Name = "outputMode")]
        public int outputMode { get; set; }
    }

    /// <summary>
    /// A zone of apartment/getReachableGroups with the groups that can be reached in it.
    /// </summary>
    [DataContract]
    public class ApartmentGetZoneGroupsData
    {
        [DataMember(Name = "zoneID")]
        public int ZoneID { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
        [DataMember(Name = "groups")]
        public List<int> Groups { get; set; }
    }

    public class DigitalStromEventReceivedEventArgs : EventArgs
    {
        public Event Event;
    }

    public class DigitalStromEventDebugEventArgs : EventArgs
    {
        public string info;
    }
}
