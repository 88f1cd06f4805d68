using System.Collections.Generic;
using System.Runtime.Serialization.Json;

namespace Sydefen.ComponentUtils.FTConnect
{
  using System;
  using System.Collections.Generic;

  using Sydefen.Definitions;
  using Sydefen.Utils.NetworkAndWebClasses;

  /// <summary>
  /// Client for the local door-control service on port 1100. Every call uses no authentication and
  /// a 1000 ms timeout, and replies are plain text "id=value" lines.
  /// </summary>
  public static class Functions
  {
    /// <summary>
    /// Gets the controller inputs.
    /// </summary>
    /// <param name="inputNumber">The input number. If 0, then all inputs will be returned. Otherwise just the given input</param>
    /// <param name="inputs">The inputs as dictionary.</param>
    /// <param name="response">The response.</param>
    /// <param name="error">The error.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool GetControllerInputs(int inputNumber, out Dictionary<int, int> inputs, out string response, out string error)
    {
      error = "";
      response = "";
      bool ret = false;
      inputs = new Dictionary<int, int>();

      string url = "http://127.0.0.1:1100/GET_CTRL_INPUT";

      // Zero or a negative number leaves out the ID and asks for all inputs.
      if (inputNumber > 0)
      {
        url += $"/?ID={inputNumber}";
      }

      if (WebRequests.Request(url, new Authentication() { AuthenticationType = AuthenticationTypes.NoAuthentication }, null, null, 1000, WebRequestTypes.HttpRequest, QueryFormat.HTTPResult, out response, out error, false))
      {
        // Normalises CRLF to CR before splitting, so both CRLF and CR line endings work. LF-only
        // replies end up as one line and fail the two-part check.
        foreach (var zeile in response.Replace("\r\n", "\r").Split('\r'))
        {
          var sp = zeile.Split('=');

          // Lines that are blank, have no '=' or have more than one '=' are skipped without error.
          if (sp.Length == 2)
          {
            int id;
            int state;

            if (int.TryParse(sp[0], out id))
            {
              if (int.TryParse(sp[1], out state))
              {
                // When an id appears twice, the first value wins and later ones are ignored.
                if (!inputs.ContainsKey(id))
                {
                  inputs.Add(id, state);
                }
              }
            }
          }
        }

        // Success means only that the request succeeded. An empty or fully unparsable reply still
        // returns true with an empty dictionary.
        ret = true;
      }

      return ret;
    }

    /// <summary>
    /// Sets the door temporary unlock.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="response">The response.</param>
    /// <param name="error">The error.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool SetDoorTempUnlock(int id, out string response, out string error)
    {
      error = "";
      response = "";
      bool ret = false;

      string url = $"http://127.0.0.1:1100/SET_DOOR_TEMPUNLOCK?ID={id}";

      if (WebRequests.Request(url, new Authentication() { AuthenticationType = AuthenticationTypes.NoAuthentication }, null, null, 1000, WebRequestTypes.HttpRequest, QueryFormat.HTTPResult, out response, out error, false))
      {
        // Expects exactly one "id=state" pair. Trailing line breaks or extra lines make the split
        // or the parse fail, and the call then reports false.
        var sp = response.Split('=');

        if (sp.Length == 2)
        {
          int respid;
          int door;

          if (int.TryParse(sp[0], out respid))
          {
            if (int.TryParse(sp[1], out door))
            {
              // Success requires the echoed id to match and the returned state to be 2. Any other
              // state means the command was not confirmed.
              ret = respid == id && door == 2;
            }
          }
        }
      }

      return ret;
    }

    /// <summary>
    /// Sets the door lock.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="response">The response.</param>
    /// <param name="error">The error.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool SetDoorLock(int id, out string response, out string error)
    {
      error = "";
      response = "";
      bool ret = false;

      string url = $"http://127.0.0.1:1100/SET_DOOR_LOCK?ID={id}";

      if (WebRequests.Request(url, new Authentication() { AuthenticationType = AuthenticationTypes.NoAuthentication }, null, null, 1000, WebRequestTypes.HttpRequest, QueryFormat.HTTPResult, out response, out error, false))
      {
        var sp = response.Split('=');

        if (sp.Length == 2)
        {
          int respid;
          int door;

          if (int.TryParse(sp[0], out respid))
          {
            if (int.TryParse(sp[1], out door))
            {
              // Confirmed only when the echoed id matches and the state is 3.
              ret = respid == id && door == 3;
            }
          }
        }
      }

      return ret;
    }

    /// <summary>
    /// Sets the door unlock.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="response">The response.</param>
    /// <param name="error">The error.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool SetDoorUnlock(int id, out string response, out string error)
    {
      error = "";
      response = "";
      bool ret = false;

      string url = $"http://127.0.0.1:1100/SET_DOOR_UNLOCK?ID={id}";

      if (WebRequests.Request(url, new Authentication() { AuthenticationType = AuthenticationTypes.NoAuthentication }, null, null, 1000, WebRequestTypes.HttpRequest, QueryFormat.HTTPResult, out response, out error, false))
      {
        var sp = response.Split('=');

        if (sp.Length == 2)
        {
          int respid;
          int door;

          if (int.TryParse(sp[0], out respid))
          {
            if (int.TryParse(sp[1], out door))
            {
              // Confirmed only when the echoed id matches and the state is 1.
              ret = respid == id && door == 1;
            }
          }
        }
      }

      return ret;
    }

    /// <summary>
    /// Gets the state of the door block.
    /// </summary>
    /// <param name="deviceId">The device identifier. If 0, then all devices will be returned. Otherwise just the given device.</param>
    /// <param name="blockState">The block state per device.</param>
    /// <param name="response">The response.</param>
    /// <param name="error">The error.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool GetDoorBlockState(int deviceId, out Dictionary<int, int> blockState, out string response, out string error)
    {
      error = "";
      response = "";
      bool ret = false;
      blockState = new Dictionary<int, int>();

      string url = "http://127.0.0.1:1100/GET_DOOR_BLOCKSTATE";

      // Non-positive ids query all devices.
      if (deviceId > 0)
      {
        url += $"/?ID={deviceId}";
      }

      if (WebRequests.Request(url, new Authentication() { AuthenticationType = AuthenticationTypes.NoAuthentication }, null, null, 1000, WebRequestTypes.HttpRequest, QueryFormat.HTTPResult, out response, out error, false))
      {
        foreach (var zeile in response.Replace("\r\n", "\r").Split('\r'))
        {
          var sp = zeile.Split('=');

          if (sp.Length == 2)
          {
            int id;
            int state;

            if (int.TryParse(sp[0], out id))
            {
              if (int.TryParse(sp[1], out state))
              {
                // Duplicate ids keep their first value.
                if (!blockState.ContainsKey(id))
                {
                  blockState.Add(id, state);
                }
              }
            }
          }
        }

        // Returns true for any successful request, even if no line parsed.
        ret = true;
      }

      return ret;
    }

    /// <summary>
    /// Gets the state of the door opened state.
    /// </summary>
    /// <param name="deviceId">The device identifier. If 0, then all devices will be returned. Otherwise just the given device.</param>
    /// <param name="openState">The open state per device.</param>
    /// <param name="response">The response.</param>
    /// <param name="error">The error.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool GetDoorOpenState(int deviceId, out Dictionary<int, int> openState, out string response, out string error)
    {
      error = "";
      response = "";
      bool ret = false;
      openState = new Dictionary<int, int>();

      string url = "http://127.0.0.1:1100/GET_DOOR_OPENSTATE";

      // Non-positive ids query all devices.
      if (deviceId > 0)
      {
        url += $"/?ID={deviceId}";
      }

      if (WebRequests.Request(url, new Authentication() { AuthenticationType = AuthenticationTypes.NoAuthentication }, null, null, 1000, WebRequestTypes.HttpRequest, QueryFormat.HTTPResult, out response, out error, false))
      {
        foreach (var zeile in response.Replace("\r\n", "\r").Split('\r'))
        {
          var sp = zeile.Split('=');

          if (sp.Length == 2)
          {
            int id;
            int state;

            if (int.TryParse(sp[0], out id))
            {
              if (int.TryParse(sp[1], out state))
              {
                // Duplicate ids keep their first value.
                if (!openState.ContainsKey(id))
                {
                  openState.Add(id, state);
                }
              }
            }
          }
        }

        // Returns true for any successful request, even if no line parsed.
        ret = true;
      }

      return ret;
    }

    /// <summary>
    /// Gets the state of the door lock state.
    /// </summary>
    /// <param name="deviceId">The device identifier. If 0, then all devices will be returned. Otherwise just the given device.</param>
    /// <param name="lockState">The lock state per device.</param>
    /// <param name="response">The response.</param>
    /// <param name="error">The error.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool GetDoorLockState(int deviceId, out Dictionary<int, int> lockState, out string response, out string error)
    {
      error = "";
      response = "";
      bool ret = false;
      lockState = new Dictionary<int, int>();

      string url = "http://127.0.0.1:1100/GET_DOOR_LOCKSTATE";

      // Non-positive ids query all devices.
      if (deviceId > 0)
      {
        url += $"/?ID={deviceId}";
      }

      if (WebRequests.Request(url, new Authentication() { AuthenticationType = AuthenticationTypes.NoAuthentication }, null, null, 1000, WebRequestTypes.HttpRequest, QueryFormat.HTTPResult, out response, out error, false))
      {
        foreach (var zeile in response.Replace("\r\n", "\r").Split('\r'))
        {
          var sp = zeile.Split('=');

          if (sp.Length == 2)
          {
            int id;
            int state;

            if (int.TryParse(sp[0], out id))
            {
              if (int.TryParse(sp[1], out state))
              {
                // Duplicate ids keep their first value.
                if (!lockState.ContainsKey(id))
                {
                  lockState.Add(id, state);
                }
              }
            }
          }
        }

        // Returns true for any successful request, even if no line parsed.
        ret = true;
      }

      return ret;
    }

    /// <summary>
    /// Resets the alert.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="response">The response.</param>
    /// <param name="error">The error.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool ResetAlert(int id, out string response, out string error)
    {
      error = "";
      response = "";
      bool ret = false;

      string url = $"http://127.0.0.1:1100/RESET_DEV_ALERT?ID={id}";

      if (WebRequests.Request(url, new Authentication() { AuthenticationType = AuthenticationTypes.NoAuthentication }, null, null, 1000, WebRequestTypes.HttpRequest, QueryFormat.HTTPResult, out response, out error, false))
      {
        var sp = response.Split('=');

        if (sp.Length == 2)
        {
          int respid;
          int alert;

          if (int.TryParse(sp[0], out respid))
          {
            if (int.TryParse(sp[1], out alert))
            {
              // Confirmed only when the echoed id matches and the alert value reads back as 0.
              ret = respid == id && alert == 0;
            }
          }
        }
      }

      return ret;
    }

    /// <summary>
    /// Gets the alert.
    /// </summary>
    /// <param name="deviceId">The device identifier. If 0, then all devices will be returned. Otherwise just the given device.</param>
    /// <param name="deviceAlert">The device alert.</param>
    /// <param name="response">The response.</param>
    /// <param name="error">The error.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool GetAlert(int deviceId, out Dictionary<int, int> deviceAlert, out string response, out string error)
    {
      error = "";
      response = "";
      bool ret = false;
      deviceAlert = new Dictionary<int, int>();

      string url = "http://127.0.0.1:1100/GET_DEV_ALERT";

      // Non-positive ids query all devices.
      if (deviceId > 0)
      {
        url += $"/?ID={deviceId}";
      }

      if (WebRequests.Request(url, new Authentication() { AuthenticationType = AuthenticationTypes.NoAuthentication }, null, null, 1000, WebRequestTypes.HttpRequest, QueryFormat.HTTPResult, out response, out error, false))
      {
        foreach (var zeile in response.Replace("\r\n", "\r").Split('\r'))
        {
          var sp = zeile.Split('=');

          if (sp.Length == 2 && sp[1].Length >= 4)
          {
            // Alert values are hex text of at least four characters, with the first two as the
            // high byte. Lines with a shorter value are skipped.
            var lowbyte = sp[1].Substring(2, 2);
            var highbyte = sp[1].Substring(0, 2);

            int id;
            int alert;
            int alertHI;
            int alertLO;

            if (int.TryParse(sp[0], out id))
            {
              if (int.TryParse(lowbyte, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out alertLO))
              {
                if (int.TryParse(highbyte, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out alertHI))
                {
                  if (!deviceAlert.ContainsKey(id))
                  {
                    // Combines the two bytes into a 16-bit value, e.g. "01A0" gives (0x01 << 8) +
                    // 0xA0 = 416.
                    alert = (alertHI << 8) + alertLO;
                    deviceAlert.Add(id, alert);
                  }
                }
              }
            }
          }
        }

        // Returns true for any successful request, even if no line parsed.
        ret = true;
      }

      return ret;
    }

    /// <summary>
    /// Gets the status.
    /// </summary>
    /// <param name="deviceId">The device identifier. If 0, then all devices will be returned. Otherwise just the given device.</param>
    /// <param name="deviceStatus">The device status.</param>
    /// <param name="response">The response.</param>
    /// <param name="error">The error.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool GetStatus(int deviceId, out Dictionary<int, int> deviceStatus, out string response, out string error)
    {
      error = "";
      response = "";
      bool ret = false;
      deviceStatus = new Dictionary<int, int>();

      string url = "http://127.0.0.1:1100/GET_DEV_STATUS";

      // Non-positive ids query all devices.
      if (deviceId > 0)
      {
        url += $"/?ID={deviceId}";
      }

      if (WebRequests.Request(url, new Authentication() { AuthenticationType = AuthenticationTypes.NoAuthentication }, null, null, 1000, WebRequestTypes.HttpRequest, QueryFormat.HTTPResult, out response, out error, false))
      {
        foreach (var zeile in response.Replace("\r\n", "\r").Split('\r'))
        {
          var sp = zeile.Split('=');

          if (sp.Length == 2)
          {
            int id;
            int state;

            if (int.TryParse(sp[0], out id))
            {
              if (int.TryParse(sp[1], out state))
              {
                // Duplicate ids keep their first value.
                if (!deviceStatus.ContainsKey(id))
                {
                  deviceStatus.Add(id, state);
                }
              }
            }
          }
        }

        // Returns true for any successful request, even if no line parsed.
        ret = true;
      }

      return ret;
    }

    /// <summary>
    /// Gets the changes.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="changes">The change count.</param>
    /// <param name="response">The response.</param>
    /// <param name="error">The error.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool GetChanges(int id, out int changes, out string response, out string error)
    {
      error = "";
      response = "";
      bool ret = false;
      changes = 0;

      string url = $"http://127.0.0.1:1100/GET_CHANGES?ID={id}";

      if (WebRequests.Request(url, new Authentication() { AuthenticationType = AuthenticationTypes.NoAuthentication }, null, null, 1000, WebRequestTypes.HttpRequest, QueryFormat.HTTPResult, out response, out error, false))
      {
        var sp = response.Split('=');

        if (sp.Length == 2)
        {
          int respid;

          if (int.TryParse(sp[0], out respid))
          {
            // changes is written by TryParse, so a non-numeric count resets it to 0 and the call
            // returns false.
            if (int.TryParse(sp[1], out changes))
            {
              // The count is returned even when the id does not match, but the call then reports
              // false.
              ret = respid == id;
            }
          }
        }
      }

      return ret;
    }

    /// <summary>
    /// Releases the client identifier.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="response">The response.</param>
    /// <param name="error">The error.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool ReleaseClientId(int id, out string response, out string error)
    {
      error = "";
      response = "";
      bool ret = false;

      string url = $"http://127.0.0.1:1100/RELEASE_CLIENT_ID?ID={id}";

      if (WebRequests.Request(url, new Authentication() { AuthenticationType = AuthenticationTypes.NoAuthentication }, null, null, 1000, WebRequestTypes.HttpRequest, QueryFormat.HTTPResult, out response, out error, false))
      {
        var sp = response.Split('=');

        if (sp.Length == 2)
        {
          int respid;

          // Unlike the other commands, this reads the id from the right side of '=', so the reply
          // is expected as "key=id".
          if (int.TryParse(sp[1], out respid))
          {
            ret = respid == id;
          }
        }
      }

      return ret;
    }

    /// <summary>
    /// Gets the client identifier.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="response">The response.</param>
    /// <param name="error">The error.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool GetClientId(out int id, out string response, out string error)
    {
      error = "";
      response = "";
      bool ret = false;
      // Stays -1 unless the reply's right-hand side parses as an integer. A failed parse sets it
      // to 0, and the call reports false.
      id = -1;

      string url = "http://127.0.0.1:1100/GET_CLIENT_ID";

      if (WebRequests.Request(url, new Authentication() { AuthenticationType = AuthenticationTypes.NoAuthentication }, null, null, 1000, WebRequestTypes.HttpRequest, QueryFormat.HTTPResult, out response, out error, false))
      {
        var sp = response.Split('=');

        if (sp.Length == 2)
        {
          // Only the value after '=' is used; the left side is not checked.
          if (int.TryParse(sp[1], out id))
          {
            ret = true;
          }
        }
      }

      return ret;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <param name="deviceId">The device identifier. 0 not allowed, otherwise returns false.</param>
    /// <param name="name">The name.</param>
    /// <param name="response">The response.</param>
    /// <param name="error">The error.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool GetName(int deviceId, out string name, out string response, out string error)
    {
      error = "";
      response = "";
      bool ret = false;
      name = "";

      string url = "http://127.0.0.1:1100/GET_DEV_NAME";

      // The endpoint is queried only for a single device, so a non-positive id returns false
      // without any request.
      if (deviceId > 0)
      {
        url += $"/?ID={deviceId}";
      }
      else
      {
        return false;
      }

      if (WebRequests.Request(url, new Authentication() { AuthenticationType = AuthenticationTypes.NoAuthentication }, null, null, 1000, WebRequestTypes.HttpRequest, QueryFormat.HTTPResult, out response, out error, false))
      {
        var sp = response.Split('=');

        if (sp.Length == 2)
        {
          // The name is everything after '=', including any trailing line break. A name that
          // contains '=' fails the two-part check.
          name = sp[1];
          ret = true;
        }
      }

      return ret;
    }

    /// <summary>
    /// Gets the versions.
    /// </summary>
    /// <param name="deviceVersions">The device versions.</param>
    /// <param name="response">The response.</param>
    /// <param name="error">The error.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool GetVersions(out Dictionary<int, string> deviceVersions, out string response, out string error)
    {
      error = "";
      response = "";
      bool ret = false;
      deviceVersions = new Dictionary<int, string>();

      string url = "http://127.0.0.1:1100/GET_DEV_VERSION";

      if (WebRequests.Request(url, new Authentication() { AuthenticationType = AuthenticationTypes.NoAuthentication }, null, null, 1000, WebRequestTypes.HttpRequest, QueryFormat.HTTPResult, out response, out error, false))
      {
        foreach (var zeile in response.Replace("\r\n", "\r").Split('\r'))
        {
          var sp = zeile.Split('=');

          // Versions are kept as raw strings, so any text after '=' is accepted.
          if (sp.Length == 2)
          {
            int id;

            if (int.TryParse(sp[0], out id))
            {
              // Duplicate ids keep their first value.
              if (!deviceVersions.ContainsKey(id))
              {
                deviceVersions.Add(id, sp[1]);
              }
            }
          }
        }

        // Returns true for any successful request, even if no line parsed.
        ret = true;
      }

      return ret;
    }

    /// <summary>
    /// Gets the devices.
    /// </summary>
    /// <param name="deviceTypes">The device types.</param>
    /// <param name="response">The response.</param>
    /// <param name="error">The error.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool GetDevices(out Dictionary<int, int> deviceTypes, out string response, out string error)
    {
      error = "";
      response = "";
      bool ret = false;
      deviceTypes = new Dictionary<int, int>();

      string url = "http://127.0.0.1:1100/GET_DEV_TYPE";

      if (WebRequests.Request(url, new Authentication() { AuthenticationType = AuthenticationTypes.NoAuthentication }, null, null, 1000, WebRequestTypes.HttpRequest, QueryFormat.HTTPResult, out response, out error, false))
      {
        foreach (var zeile in response.Replace("\r\n", "\r").Split('\r'))
        {
          var sp = zeile.Split('=');

          if (sp.Length == 2)
          {
            int id;
            int type;

            if (int.TryParse(sp[0], out id))
            {
              if (int.TryParse(sp[1], out type))
              {
                // Duplicate ids keep their first value.
                if (!deviceTypes.ContainsKey(id))
                {
                  deviceTypes.Add(id, type);
                }
              }
            }
          }
        }

        // Returns true for any successful request, even if no line parsed.
        ret = true;
      }

      return ret;
    }

  }
}
