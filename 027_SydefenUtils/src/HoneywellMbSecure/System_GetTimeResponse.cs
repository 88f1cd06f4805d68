using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Utils.HoneywellMbSecure.System_GetTime_Response
{
  /// <summary>
  /// The panel's time, read as the connection check's answer (GET /ISOM/System/time).
  /// </summary>
  [DataContract]
  public class System_GetTimeResponse
  {
    [DataMember(Name = "localTime")]
    public string localTime { get; set; }

    /// <summary>
    /// The local time as the panel sends it (ISO 8601 text); DateTime.MinValue when it is missing or
    /// not a time.
    /// </summary>
    public DateTime LocalTime
    {
      get
      {
        DateTime time;
        return DateTime.TryParse(localTime, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out time) ? time : DateTime.MinValue;
      }
    }
  }
}
