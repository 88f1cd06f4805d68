using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace Sydefen.ComponentUtils.Daikin;

/// <summary>
/// Talks to a Daikin indoor unit over its local HTTP interface: reads the control info on Init
/// and every statusCheckInterval seconds (OnStatus, OnConnection on change) and sends changed
/// settings with SetControlInfo.
/// </summary>
public class DaikinWrapper {
    public event DaikinConnectionDelegate OnConnection;
    public event DaikinStatusDelegate OnStatus;
    public event DaikinDebugDelegate OnDebug;

    private readonly string _baseUrl;
    private readonly int _interval;
    private Timer _timer;
    private bool? _connected;

    /// <param name="ipAddress">address of the unit, with or without "http://"</param>
    /// <param name="statusCheckInterval">seconds between status polls; 0 or less polls never</param>
    public DaikinWrapper(string ipAddress, int statusCheckInterval) {
        var address = (ipAddress ?? "").Trim().TrimEnd('/');
        _baseUrl = address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || address.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ? address : "http://" + address;
        _interval = statusCheckInterval;
    }

    /// <summary>
    /// Reads the control info once and starts the status polling when it succeeded.
    /// </summary>
    public bool Init(out string response, out ControlInfo controlInfo, out Dictionary<string, string> keys) {
        HttpStatusCode code;
        controlInfo = null;
        keys = new Dictionary<string, string>();
        if (!Get("/aircon/get_control_info", out response, out code)) {
            SetConnected(false);
            return false;
        }
        keys = ParseValues(response);
        controlInfo = ControlInfo.FromValues(keys);
        SetConnected(true);
        if (controlInfo == null) return false;
        if (_interval > 0) _timer = new Timer(Poll, null, _interval * 1000, _interval * 1000);
        return true;
    }

    /// <summary>Sends all settings of controlInfo; true when the unit answers "ret=OK".</summary>
    public bool SetControlInfo(ControlInfo controlInfo, out string response, out HttpStatusCode statusCode, out string request) {
        request = _baseUrl + "/aircon/set_control_info?" + controlInfo.ToQuery();
        if (!Get(request.Substring(_baseUrl.Length), out response, out statusCode)) return false;
        string ret;
        return ParseValues(response).TryGetValue("ret", out ret) && ret == "OK";
    }

    public void Close() {
        var t = _timer;
        _timer = null;
        if (t != null) t.Dispose();
    }

    private void Poll(object state) {
        string response;
        HttpStatusCode code;
        if (Get("/aircon/get_control_info", out response, out code)) {
            SetConnected(true);
            var values = ParseValues(response);
            OnStatus?.Invoke(new DaikinStatusEventArgs(ControlInfo.FromValues(values), values, response));
        }
        else {
            SetConnected(false);
        }
    }

    private void SetConnected(bool connected) {
        if (_connected == connected) return;
        _connected = connected;
        OnConnection?.Invoke(new DaikinConnectionEventArgs(connected));
    }

    /// <summary>Parses a reply of the form "ret=OK,pow=1,mode=4,...".</summary>
    public static Dictionary<string, string> ParseValues(string response) {
        var values = new Dictionary<string, string>();
        foreach (var pair in (response ?? "").Split(',')) {
            var i = pair.IndexOf('=');
            if (i > 0) values[pair.Substring(0, i).Trim()] = pair.Substring(i + 1).Trim();
        }
        return values;
    }

    private bool Get(string path, out string response, out HttpStatusCode statusCode) {
        response = "";
        statusCode = 0;
        try {
            var request = (HttpWebRequest)WebRequest.Create(_baseUrl + path);
            request.Timeout = 5000;
            using (var reply = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(reply.GetResponseStream())) {
                statusCode = reply.StatusCode;
                response = reader.ReadToEnd();
            }
            OnDebug?.Invoke(new DaikinDebugEventArgs("GET " + path + " -> " + response, true));
            return statusCode == HttpStatusCode.OK;
        }
        catch (WebException ex) {
            if (ex.Response is HttpWebResponse r) statusCode = r.StatusCode;
            response = ex.Message;
            OnDebug?.Invoke(new DaikinDebugEventArgs("GET " + path + " failed: " + ex.Message, false));
            return false;
        }
    }
}
