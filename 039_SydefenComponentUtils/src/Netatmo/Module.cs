/*
 * Data-contract shape for one module attached to a station, listed in Device.modules. It carries
 * its own DashboardData, and its plain int members, such as battery_percent and rf_status, read as
 * 0 when the JSON omits them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.Netatmo
{
  [DataContract]
  public class Module
  {
    [DataMember]
    public string _id { get; set; }

    [DataMember]
    public string type { get; set; }

    [DataMember]
    public int last_message { get; set; }

    [DataMember]
    public int last_seen { get; set; }

    [DataMember]
    public DashboardData dashboard_data { get; set; }

    [DataMember]
    public List<string> data_type { get; set; }

    [DataMember]
    public string module_name { get; set; }

    [DataMember]
    public int last_setup { get; set; }

    [DataMember]
    public int battery_vp { get; set; }

    [DataMember]
    public int battery_percent { get; set; }

    [DataMember]
    public int rf_status { get; set; }

    [DataMember]
    public int firmware { get; set; }
  }
}
