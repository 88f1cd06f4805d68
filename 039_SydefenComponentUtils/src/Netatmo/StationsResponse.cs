/*
 * Data-contract tree for the stations reply parsed by Functions.GetWeatherStationsData.
 * StationsResponse holds a Body, which lists Device entries and a User with its Administrative
 * settings. Property names serve as JSON keys, and the plain int and double members read as 0 when
 * absent. The whole object reaches subscribers through UpdateEventArgs.Stations.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.Netatmo
{
  [DataContract]
  public class Administrative
  {
    [DataMember]
    public string lang { get; set; }

    [DataMember]
    public string reg_locale { get; set; }

    [DataMember]
    public int unit { get; set; }

    [DataMember]
    public int windunit { get; set; }

    [DataMember]
    public int pressureunit { get; set; }

    [DataMember]
    public int feel_like_algo { get; set; }
  }

  [DataContract]
  public class User
  {
    [DataMember]
    public string mail { get; set; }

    [DataMember]
    public Administrative administrative { get; set; }
  }

  [DataContract]
  public class Body
  {
    [DataMember]
    public List<Device> devices { get; set; }

    [DataMember]
    public User user { get; set; }
  }

  [DataContract]
  public class StationsResponse
  {
    [DataMember]
    public Body body { get; set; }

    [DataMember]
    public string status { get; set; }

    [DataMember]
    public double time_exec { get; set; }

    [DataMember]
    public int time_server { get; set; }
  }
}
