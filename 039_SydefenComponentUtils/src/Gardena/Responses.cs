/*
 * Data contracts for the older API's JSON replies, read by DataContractJsonSerializer through
 * Common.GetResponseObject. Each DataMember name maps a JSON key to the property with the same
 * spelling. A device holds abilities, each ability holds properties, and a location lists its
 * device ids as strings. Members missing from the JSON stay null or default.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.Gardena
{    
    #region Devices
    
    /// <summary>
    /// Top-level devices reply; GetDevices counts as successful only when devices is non-null.
    /// </summary>
    [DataContract]
    public class DevicesResponse
    {
        [DataMember(Name = "devices")]
        public List<Device> devices { get; set; }

        public DevicesResponse()
        {
        }
    }  
    
    
    [DataContract]
    public class Device
    {
        [DataMember(Name = "id")]
        public string id { get; set; }

        [DataMember(Name = "name")]
        public string name { get; set; }

        [DataMember(Name = "description")]
        public string description { get; set; }

        [DataMember(Name = "category")]
        public string category { get; set; }

        /// <summary>
        /// Each ability groups its own list of properties.
        /// </summary>
        [DataMember(Name = "abilities")]
        public List<Ability> abilities { get; set; }  
        
        public Device()
        {
        }
    }         
    
    [DataContract]
    public class Ability
    {
        [DataMember(Name = "id")]
        public string id { get; set; }

        [DataMember(Name = "name")]
        public string name { get; set; }

        [DataMember(Name = "properties")]
        public List<Property> properties { get; set; }
    
        [DataMember(Name = "type")]
        public string type { get; set; }

        public Ability()
        {
        }
    }      
    
    [DataContract]
    public class Property
    {
        [DataMember(Name = "unit")]
        public string unit { get; set; }

        [DataMember(Name = "id")]
        public string id { get; set; }

        [DataMember(Name = "timestamp")]
        public string timestamp { get; set; }

        [DataMember(Name = "name")]
        public string name { get; set; }

        /// <summary>
        /// Typed object, so any kind of JSON value can be held; callers must check its runtime
        /// type.
        /// </summary>
        [DataMember(Name = "value")]
        public object value { get; set; }

        /// <summary>
        /// Non-nullable bool, so a missing key reads as false.
        /// </summary>
        [DataMember(Name = "writeable")]
        public bool writeable { get; set; }

        /// <summary>
        /// Items are object for the same reason as value.
        /// </summary>
        [DataMember(Name = "supported_values")]
        public List<object> supported_values { get; set; }
        
        public Property()
        {
        }
    }
    
    /// <summary>
    /// A value-and-timestamp pair; a missing value reads as false.
    /// </summary>
    [DataContract]
    public class ConfigurationSynchronizedV2
    {
        [DataMember(Name = "value")]
        public bool value { get; set; }

        [DataMember(Name = "timestamp")]
        public string timestamp { get; set; }
    }    
    
    #endregion Devices
    #region Locations
    /// <summary>
    /// Top-level locations reply; GetLocations needs locations to be non-null.
    /// </summary>
    [DataContract]
    public class LocationsResponse
    {
        [DataMember(Name = "locations")]
        public List<Location> locations { get; set; }
        public LocationsResponse()
        {
        }
    }
    
    
    [DataContract]
    public class Location
    {
        [DataMember(Name = "id")]
        public string id { get; set; }

        [DataMember(Name = "name")]
        public string name { get; set; }

        [DataMember(Name = "authorized_user_ids")]
        public List<object> authorized_user_ids { get; set; }

        /// <summary>
        /// Device ids as plain strings, the form TaskPerformed takes.
        /// </summary>
        [DataMember(Name = "devices")]
        public List<string> devices { get; set; }

        [DataMember(Name = "zones")]
        public List<object> zones { get; set; }

        public Location()
        {
        }
    }
    
    
    #endregion Locations
    #region Session
    /// <summary>
    /// Login reply; Init reads sessions.token and stores it on the connection.
    /// </summary>
    [DataContract]
    public class SessionTokenResponse
    {
        [DataMember(Name = "sessions")]
        public Sessions sessions { get; set; }
    }

    [DataContract]
    public class Sessions
    {
        [DataMember(Name = "token")]
        public string token { get; set; }

        [DataMember(Name = "user_id")]
        public string user_id { get; set; }

        [DataMember(Name = "refresh_token")]
        public string refresh_token { get; set; }
    }     
    #endregion Session
    
}
