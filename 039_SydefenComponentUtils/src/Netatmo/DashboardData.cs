/*
 * Data-contract shapes for a sensor reading block, read by DataContractJsonSerializer when station
 * replies are parsed through Common.GetResponseObject. No DataMember sets a Name, so each property
 * name is the JSON key itself and must match it exactly. DashboardData holds a list of
 * WindHistoric entries, and Device and Module each embed a DashboardData.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.Netatmo
{
  /// <summary>
  /// Its int members are not nullable, so a key missing from the JSON reads as 0.
  /// </summary>
  [DataContract]
	public class WindHistoric
	{
    [DataMember]
    public int WindStrength { get; set; }

    [DataMember]
    public int WindAngle { get; set; }

    [DataMember]
    public int time_utc { get; set; }
	}

  /// <summary>
  /// Every scalar here is nullable, so a reading the reply leaves out stays null instead of turning
  /// into 0.
  /// </summary>
  [DataContract]
  public class DashboardData
  {
    [DataMember]
    public double? AbsolutePressure { get; set; }

    [DataMember]
    public int? Noise { get; set; }

    [DataMember]
    public double? Pressure { get; set; }

    [DataMember]
    public string pressure_trend { get; set; }

    [DataMember]
    public int? time_utc { get; set; }

    [DataMember]
    public double? Temperature { get; set; }

    [DataMember]
    public string temp_trend { get; set; }

    [DataMember]
    public int? Humidity { get; set; }

    [DataMember]
    public int? date_max_temp { get; set; }

    [DataMember]
    public int? date_min_temp { get; set; }

    [DataMember]
    public double? min_temp { get; set; }

    [DataMember]
    public double? max_temp { get; set; }

    [DataMember]
    public int? CO2 { get; set; }

    [DataMember]
    public int? WindAngle { get; set; }

    [DataMember]
    public int? WindStrength { get; set; }

    [DataMember]
    public int? GustAngle { get; set; }

    [DataMember]
    public int? GustStrength { get; set; }

    [DataMember]
    public List<WindHistoric> WindHistoric { get; set; }

    [DataMember]
    public int? date_max_wind_str { get; set; }

    [DataMember]
    public int? max_wind_angle { get; set; }

    [DataMember]
    public int? max_wind_str { get; set; }

    [DataMember]
    public double? Rain { get; set; }

    [DataMember]
    public double? sum_rain_24 { get; set; }

    [DataMember]
    public double? sum_rain_1 { get; set; }
  }
}
