/*
 * Data-contract shapes for one station entry in a stations reply. Device holds its own
 * DashboardData, a Place and a list of Module entries, and it appears in Body.devices. Property
 * names double as the JSON keys.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.Netatmo
{
  [DataContract]
  public class Place
  {
    [DataMember]
    public string city { get; set; }

    [DataMember]
    public string country { get; set; }

    [DataMember]
    public string timezone { get; set; }

    [DataMember]
    public List<Double> location { get; set; }
  }

  /// <summary>
  /// Unlike DashboardData, the numeric members here are plain int or bool, so absent keys read as 0
  /// or false rather than null.
  /// </summary>
  [DataContract]
  public class Device
  {
    [DataMember]
    public string _id { get; set; }

    [DataMember]
    public string cipher_id { get; set; }

    [DataMember]
    public int last_status_store { get; set; }

    [DataMember]
    public List<Module> modules { get; set; }

    [DataMember]
    public Place place { get; set; }

    [DataMember]
    public string station_name { get; set; }

    [DataMember]
    public string type { get; set; }

    [DataMember]
    public DashboardData dashboard_data { get; set; }

    [DataMember]
    public List<string> data_type { get; set; }

    [DataMember]
    public bool co2_calibrating { get; set; }

    [DataMember]
    public int date_setup { get; set; }

    [DataMember]
    public int last_setup { get; set; }

    [DataMember]
    public int firmware { get; set; }

    [DataMember]
    public int last_upgrade { get; set; }

    [DataMember]
    public int wifi_status { get; set; }
  }
}
