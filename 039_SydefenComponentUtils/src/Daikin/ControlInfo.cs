using System;
using System.Collections.Generic;
using System.Globalization;

namespace Sydefen.ComponentUtils.Daikin;

/// <summary>
/// The settings of an indoor unit as its local HTTP interface reports them in
/// /aircon/get_control_info (pow, mode, stemp, shum, f_rate, f_dir) and takes them in
/// /aircon/set_control_info.
/// </summary>
public class ControlInfo {
    public int Power { get; set; }
    public int Mode { get; set; }
    public int TargetTemperature { get; set; }
    public int TargetHumidity { get; set; }
    public string FanRate { get; set; } = "A";
    public int FanDirection { get; set; }

    /// <summary>
    /// Reads the control info from the key-value pairs of a reply; null when the reply is not
    /// "ret=OK" or lacks the power or mode key. Non-numeric temperatures ("--", "M") read as 0.
    /// </summary>
    public static ControlInfo FromValues(Dictionary<string, string> values) {
        string ret;
        if (!values.TryGetValue("ret", out ret) || ret != "OK" || !values.ContainsKey("pow") || !values.ContainsKey("mode")) return null;
        var info = new ControlInfo();
        info.Power = ToInt(values, "pow");
        info.Mode = ToInt(values, "mode");
        info.TargetTemperature = ToInt(values, "stemp");
        info.TargetHumidity = ToInt(values, "shum");
        string rate;
        if (values.TryGetValue("f_rate", out rate)) info.FanRate = rate;
        info.FanDirection = ToInt(values, "f_dir");
        return info;
    }

    /// <summary>The query string of /aircon/set_control_info for these settings.</summary>
    public string ToQuery() {
        return string.Format(CultureInfo.InvariantCulture, "pow={0}&mode={1}&stemp={2}&shum={3}&f_rate={4}&f_dir={5}",
            Power, Mode, TargetTemperature, TargetHumidity, Uri.EscapeDataString(FanRate ?? "A"), FanDirection);
    }

    private static int ToInt(Dictionary<string, string> values, string key) {
        string s;
        double d;
        if (values.TryGetValue(key, out s) && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (int)Math.Round(d);
        return 0;
    }
}
