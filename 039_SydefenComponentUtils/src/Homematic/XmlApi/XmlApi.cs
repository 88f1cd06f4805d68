/*
 * Wraps an HTTP XML interface as an IApi: each public method builds a GET request to a named .cgi
 * script and deserializes the XML reply into response classes. It then copies those into the
 * shared model types such as Device, Channel, Program or SystemVariable. Every request is built
 * from the same host, port, base path and optional sid, and the parse results come back through a
 * bool return plus an out error string. GetDevices combines up to five replies (devices, rooms,
 * functions, master values, states) into one DeviceInfos tree by matching ise_id strings. Push
 * events come only from an inner XmlRpcApi that Init creates on request and Close shuts down.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Sydefen.ComponentUtils.Homematic.Apis;
using Sydefen.Definitions;
using Sydefen.Utils;
using Sydefen.Utils.NetworkAndWebClasses;
using XML_Helper = Sydefen.Utils.XML_Helper;

namespace Sydefen.ComponentUtils.Homematic.XmlApi
{
  /// <summary>
  /// Holds only connection settings and the optional event receiver, so each call is an independent
  /// stateless request; the instance keeps no cached device or state data between calls.
  /// </summary>
  class XmlApi : IApi

  {
    /// <summary>
    /// Raised for every event the inner RPC API reports; it never fires unless Init was given an
    /// event IP.
    /// </summary>
    public event HomematicEventReceivedDelegate OnEvent;

    string _ip = "";
    int _port = 80;
    /// <summary>
    /// Path inserted between the port and the script name, so a request looks like
    /// ":80/config/xmlapi/statelist.cgi" after the host.
    /// </summary>
    string _urlBase = "/config/xmlapi/";
    /// <summary>
    /// Session id; when non-empty it is appended as a sid query parameter to every request, and
    /// when empty no sid is sent at all.
    /// </summary>
    string _sid = "";
    /// <summary>
    /// Stored already multiplied by 1000 and passed unchanged to every web request and to the RPC
    /// API.
    /// </summary>
    int _timeout = 0;

    /// <summary>
    /// Created only by Init when an event IP is given; it stays null otherwise, and Close checks
    /// for that.
    /// </summary>
    XmlRpcApi.XmlRpcApi _rpcApi;
    public XmlApi(string ip, int port, string sid, int timeout)
    {
      _ip = ip;
      _port = port;
      // A constructor value of 5 is stored as 5000; nothing else rescales it later.
      _timeout = timeout * 1000;
      _sid = sid;
    }

    /// <summary>
    /// Forwards RPC events unchanged, so subscribers of this class see the same HomematicEventArgs
    /// the RPC layer produced.
    /// </summary>
    void _rpcApi_OnEvent(HomematicEventArgs Args)
    {      
      // With no subscriber attached, invoking the null delegate would throw, so the event is
      // dropped instead.
      if (OnEvent != null)
        OnEvent(Args); // Nach außen weitergeben
    }

    /// <summary>
    /// string in Objekt umwandeln
    /// </summary>
    /// <typeparam name="T">Zielobjekt</typeparam>
    /// <param name="xml">umzuwandelnder String</param>
    /// <returns></returns>
    protected T FromXml<T>(string xml)
    {
      // Stays default(T) (null for reference types) whenever reading or deserializing fails, so
      // callers must test the result rather than catch.
      T returnValue = default(T);

      try
      {
        using (TextReader reader = new StringReader(xml))
        {
          try
          {
            // An XmlSerializer for T is built on every call; T must be a public type with a
            // parameterless constructor for the serializer to accept it.
            var ser = new System.Xml.Serialization.XmlSerializer(typeof(T));

            returnValue = (T)ser.Deserialize(reader);
          }
          catch (InvalidOperationException invalidOpEx)// String is nicht das richtige Format
          {
            // Deserialize wraps malformed or mismatched XML in InvalidOperationException, which
            // ends here with the default value.
            return returnValue;
          }
        }
      }
      catch (Exception exc)
      {
        // Any other failure, such as a null xml argument making StringReader throw, also yields
        // the default value.
        return returnValue;
      }

      return returnValue;
    }

    /// <summary>
    /// Initialisiert die API
    /// </summary>
    /// <param name="eventIp">IP-Adresse, unter der die Events empfangen werden</param>
    /// <param name="eventPort">Port, unter dem die Events empfangen werden</param>
    /// <param name="error">Sting mit der Fehlermeldung</param>
    /// <returns>true wenn die Methode ohne einen Fehler beendet werden konnte / false falls ein Fehler aufgetreten ist</returns>
    public bool Init(string eventIp, int eventPort, out string error)
    {      
      // error starts empty so a caller sees "" both when no event receiver is set up and when the
      // RPC Init reports nothing.
      error = "";     

      // Without an event IP there is nothing to set up, and Init succeeds with true.
      bool returnValue = true;

      // A null or empty eventIp means the caller wants polling only, so no RPC API is created and
      // OnEvent will never fire.
      if (!string.IsNullOrEmpty(eventIp))
      {
        // The RPC API gets the host and the already scaled timeout but not this class's port or
        // sid.
        _rpcApi = new Homematic.XmlRpcApi.XmlRpcApi(_ip, _timeout);
        // The handler is attached before the RPC Init runs, so events arriving during its start-up
        // are already forwarded.
        _rpcApi.OnEvent += new Apis.HomematicEventReceivedDelegate(_rpcApi_OnEvent);
        // The result and error text of the RPC Init become this method's result unchanged.
        returnValue = _rpcApi.Init(eventIp, eventPort, out error);
      }
      return returnValue;
    }

    public void Close()
    {
      // Close is safe to call after an Init without event IP, or before Init, because the RPC API
      // only exists when it was created.
      if (_rpcApi != null)
        _rpcApi.Close();
    }

    public bool RegisterToken(out string newToken, out string error)
    {
      bool returnValue = false;

      error = "";
      newToken = "";

      // The desc value is fixed; the reply is expected to carry the newly issued token.
      string req = string.Format("http://{0}:{1}{2}tokenregister.cgi?desc=Sydefen", _ip, _port, _urlBase);

      // A sid joins with "&" when the URL already holds a "?" and with "?" otherwise:
      // "tokenregister.cgi?desc=x" gets "&sid=abc", while "roomlist.cgi" gets "?sid=abc".
      if (!string.IsNullOrEmpty(_sid))
        req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

      string result;
      // Every request in this class uses GET, form query format and ISO-8859-1; on failure the
      // request fills error and the method returns false without parsing.
      if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
      {
        try
        {
          // A reply that does not match the Tokenregister shape gives null here, which leads to
          // the "Error parsing response" branch.
          TokenRegisterResponse.Tokenregister tokenRegisterResponse = XML_Helper.XmlConvert.DeserializeObject<TokenRegisterResponse.Tokenregister>(result);

          if (tokenRegisterResponse != null)
          {
            // If the reply parses but lacks a token element, reading Text throws and the catch
            // reports the exception instead of a token.
            newToken = tokenRegisterResponse.Token.Text;

            returnValue = true;
          }
          else
            error = "Error parsing response";
        }
        catch (Exception exc)
        {
          error += "Exception parsing xml to TokenRegisterResponse-object: " + exc.Message;
        }
      }

      return returnValue;
    }

    /// <summary>
    /// readAll adds room, function and (with readMasterValues) master value lookups; the device
    /// list and state list are always fetched, so a call with readAll false makes two requests.
    /// </summary>
    public bool GetDevices(out DeviceInfos deviceList, bool readAll, bool readMasterValues, bool masterValuesBulkRequest, out string error)
    {
      bool returnValue = false;

      // deviceList stays null unless the device list reply parses with at least a Device
      // collection.
      deviceList = null;
      error = "";

      string result = "";

      // show_internal=1 asks the script to include internal devices in the list.
      string req = string.Format("http://{0}:{1}{2}devicelist.cgi?show_internal=1", _ip, _port, _urlBase);

      if (!string.IsNullOrEmpty(_sid))
        req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

      // Every later request reuses result and passes error as out, so each request overwrites
      // error; only messages appended after the state list request remain in the final text.
      if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
      {
        try
        {
          DeviceListResponse.DeviceList deviceListResponse = null;
          RoomListResponse.RoomList roomListResponse = null;
          FunctionListResponse.FunctionList functionListResponse = null;
          Dictionary<string, List<MasterValue>> masterValuesDict = null;
          deviceListResponse = XML_Helper.XmlConvert.DeserializeObject<DeviceListResponse.DeviceList>(result);

          // Room, function, master value and state data are fetched only after a usable device
          // list, because they are looked up per device and channel.
          if (deviceListResponse != null && deviceListResponse.Device != null)
          {
            if (readAll)
            {
              // A failed room request leaves roomListResponse null, and every channel then gets an
              // empty Room.
              req = string.Format("http://{0}:{1}{2}roomlist.cgi", _ip, _port, _urlBase);

              if (!string.IsNullOrEmpty(_sid))
                req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

              if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
              {
                try
                {
                  roomListResponse = XML_Helper.XmlConvert.DeserializeObject<RoomListResponse.RoomList>(result);
                }
                catch (Exception exc)
                {
                  error += "Exception parsing xml to roomList-object: " + exc.Message;
                }
              }


              // As with rooms, a failed function request leaves every channel with an empty
              // Function.
              req = string.Format("http://{0}:{1}{2}functionlist.cgi", _ip, _port, _urlBase);

              if (!string.IsNullOrEmpty(_sid))
                req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

              if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
              {
                try
                {
                  functionListResponse = XML_Helper.XmlConvert.DeserializeObject<FunctionListResponse.FunctionList>(result);
                }
                catch (Exception exc)
                {
                  error += "Exception parsing xml to functionList-object: " + exc.Message;
                }
              }

              // Collects each device's ise_id in device list order as the input for the master
              // value lookup.
              List<string> deviceIds = new List<string>();
              foreach (DeviceListResponse.Device device in deviceListResponse.Device)
              {
                deviceIds.Add(device.Ise_id);
              }

              if (readMasterValues)
              {
                string str;
                // The result and error of GetMasterValues are ignored; masterValuesDict stays null
                // or partly filled, and devices without an entry get an empty MasterValues list.
                GetMasterValues(deviceIds, out masterValuesDict, masterValuesBulkRequest, out str);
              }
            }

            // The state list supplies reachability and all datapoints; without it devices are
            // still built, but with Reachable null and channels without datapoints.
            req = string.Format("http://{0}:{1}{2}statelist.cgi", _ip, _port, _urlBase);

            if (!string.IsNullOrEmpty(_sid))
              req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

            StateListResponse.StateList stateListResponse = null;
            if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
            {
              try
              {
                stateListResponse = XML_Helper.XmlConvert.DeserializeObject<StateListResponse.StateList>(result);
              }
              catch (Exception exc)
              {
                // Unlike the other parse errors this assignment replaces error rather than
                // appending to it.
                error = "Exception parsing xml to stateList-object: " + exc.Message;
              }
            }




            deviceList = new DeviceInfos();
            deviceList.Device = new List<Device>();

            // Each device is copied inside its own try, so one failing device is reported in error
            // and skipped while the rest are still added.
            foreach (DeviceListResponse.Device dev in deviceListResponse.Device)
            {
              try
              {
                Device device = new Device();
                device.Address = dev.Address;
                device.Interface = dev.Interface;
                device.Ise_id = dev.Ise_id;
                device.Name = dev.Name;
                device.Type = dev.Device_type;                  
                // Reachable stays null, meaning unknown, when the device has no state entry or its
                // Unreach text is empty.
                device.Reachable = null;

                StateListResponse.Device stateDev = GetDeviceFromStateList(dev.Ise_id, stateListResponse);
                if (stateDev != null && !string.IsNullOrEmpty(stateDev.Unreach))
                {
                  // Comparison ignores case: Unreach "TRUE" gives Reachable false, while "false"
                  // or any other non-empty text gives true.
                  if (stateDev.Unreach.ToLower() == "true")
                    device.Reachable = false;
                  else
                    device.Reachable = true;
                }

                device.MasterValues = new List<MasterValue>();
                // Master values are copied into a new list, so the device does not share the list
                // held in the dictionary.
                if (masterValuesDict != null && masterValuesDict.ContainsKey(dev.Ise_id))                  
                  foreach (MasterValue m in masterValuesDict[dev.Ise_id])
                    device.MasterValues.Add(m);

                device.Channel = new List<Channel>();
                // A failing channel is reported and left out, but the device is still added with
                // its remaining channels.
                foreach (DeviceListResponse.Channel channel in dev.Channel)
                {
                  try
                  {
                    Channel c = new Channel();
                    c.Address = channel.Address;
                    c.Direction = channel.Direction;
                    c.Index = channel.Index;
                    c.Ise_id = channel.Ise_id;
                    c.Name = channel.Name;
                    c.Operate = channel.Operate;
                    c.Type = channel.Type;
                    c.Visible = channel.Visible;

                    // Room and function are each the first name whose channel list contains this
                    // channel's ise_id, or "" when none does.
                    c.Room = GetRoomOfChannel(c.Ise_id, roomListResponse);
                    c.Function = GetFunctionOfChannel(c.Ise_id, functionListResponse);

                    c.Datapoint = new List<Datapoint>();
                    // Datapoints are taken from the state list by device and channel ise_id, not
                    // from the device list reply.
                    foreach (StateListResponse.Datapoint datapoint in GetDatapoint(dev.Ise_id, channel.Ise_id, stateListResponse))
                    {
                      try
                      {
                        Datapoint dp = new Datapoint();
                        dp.Ise_id = datapoint.Ise_id;

                        // The datapoint's Type is preferred as its name; its Name is used only
                        // when Type is null or empty, so Type "STATE" gives Name "STATE".
                        if (!string.IsNullOrEmpty(datapoint.Type))
                          dp.Name = datapoint.Type;
                        else
                          dp.Name = datapoint.Name;

                        dp.Operations = datapoint.Operations;
                        dp.Timestamp = datapoint.Timestamp;
                        dp.Type = datapoint.Type;
                        dp.Value = datapoint.Value;
                        dp.Valuetype = datapoint.Valuetype;
                        dp.Valueunit = datapoint.Valueunit;

                        c.Datapoint.Add(dp);
                      }
                      catch
                      {
                        // A failing datapoint is reported and skipped; the channel keeps its other
                        // datapoints.
                        error += "Error processing datapoint " + datapoint.Name + " of channel " + channel.Name + " of device " + dev.Name + " (" + dev.Ise_id + ")";
                      }
                    }


                    device.Channel.Add(c);
                  }
                  catch
                  {
                    error += "Error processing channel " + channel.Name + " of device " + dev.Name + " (" + dev.Ise_id + ")";
                  }
                }
                deviceList.Device.Add(device);
              }
              catch (Exception exc)
              {
                error += "Error processing device " + dev.Name + " (" + dev.Ise_id + ")";
              }
            }

            // Success means the device list was parsed; missing room, function or state data only
            // leaves fields empty or null.
            returnValue = true;
          }
        }
        catch (Exception exc)
        {
          // Replaces any per-device messages gathered before this exception.
          error = "Exception parsing xml to deviceList-object: " + exc.Message;
        }
      }

      return returnValue;
    }

    /// <summary>
    /// Linear search over all rooms and their channels; with no room data the channel gets ""
    /// rather than null.
    /// </summary>
    private string GetRoomOfChannel(string ise_id, RoomListResponse.RoomList rooms)
    {
      if (rooms == null)
        return "";

      // When a channel appears in several rooms, only the first room in reply order is returned.
      foreach (RoomListResponse.Room room in rooms.Room)
      {
        foreach (RoomListResponse.Channel channel in room.Channel)
        {
          if (channel.Ise_id == ise_id)
          {
            return room.Name;
          }
        }
      }
      return "";
    }

    /// <summary>
    /// Same search as GetRoomOfChannel over function groups; the first function that lists the
    /// channel wins.
    /// </summary>
    private string GetFunctionOfChannel(string ise_id, FunctionListResponse.FunctionList functions)
    {
      if (functions == null)
        return "";

      foreach (FunctionListResponse.Function function in functions.Function)
      {
        foreach (FunctionListResponse.Channel channel in function.Channel)
        {
          if (channel.Ise_id == ise_id)
          {
            return function.Name;
          }
        }
      }
      return "";
    }

    /// <summary>
    /// Returns the first state entry whose ise_id equals devId exactly (case-sensitive), or null.
    /// </summary>
    private StateListResponse.Device GetDeviceFromStateList(string devId, StateListResponse.StateList states)
    {
      if (states == null || states.Device == null)
        return null;

      foreach (StateListResponse.Device device in states.Device)
      {
        if (device.Ise_id == devId)
        {
          return device;
        }
      }
      return null;
    }

    /// <summary>
    /// Same first-match lookup over master value devices; GetMasterValues builds its dictionary
    /// directly instead of calling this.
    /// </summary>
    private MasterValueListResponse.Device GetDeviceFromMasterValuesList(string devId, MasterValueListResponse.MasterValues masterValues)
    {
      if (masterValues == null || masterValues.Device == null)
        return null;

      foreach (MasterValueListResponse.Device device in masterValues.Device)
      {
        if (device.Ise_id == devId)
        {
          return device;
        }
      }
      return null;
    }


    /// <summary>
    /// Returns the state reply's own datapoint list for the channel, not a copy, or a new empty
    /// list when nothing matches.
    /// </summary>
    private List<StateListResponse.Datapoint> GetDatapoint(string devId, string chanId, StateListResponse.StateList states)
    {
      List<StateListResponse.Datapoint> dpl = new List<StateListResponse.Datapoint>();

      if (states != null)
      {
        foreach (StateListResponse.Device device in states.Device)
        {
          if (device.Ise_id == devId)
          {
            foreach (StateListResponse.Channel channel in device.Channel)
            {
              if (chanId == channel.Ise_id)
              {
                return channel.Datapoint;
              }
            }
            // Device ids are treated as unique: after the first matching device the search stops
            // even if the channel was not found.
            break;
          }
        }
      }

      return dpl;
    }

    /// <summary>
    /// channelAddress is not used; the value is read by datapoint id alone.
    /// </summary>
    public bool GetValue(string channelAddress, string datapointId, out object value, out string error)
    {
      bool returnValue = false;

      error = "";
      value = null;

      // datapointId is inserted as given, so it must already be query-safe text.
      string req = string.Format("http://{0}:{1}{2}state.cgi?datapoint_id={3}", _ip, _port, _urlBase, datapointId);

      if (!string.IsNullOrEmpty(_sid))
        req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

      string result;
      if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
      {
        try
        {
          DatapointStateStateResponse.Datapoint datapoint = XML_Helper.XmlConvert.DeserializeObject<DatapointStateStateResponse.Datapoint>(result);

          if (datapoint != null)
          {
            returnValue = true;
            // value receives the datapoint's Value as parsed from the XML, without conversion to a
            // numeric or boolean type.
            value = datapoint.Value;
          }
          else
            error = "Error parsing response";
        }
        catch (Exception exc)
        {
          error += "Exception parsing xml to Datapoint-object: " + exc.Message;
        }
      }

      return returnValue;
    }

    /// <summary>
    /// channelAddress is not used; the datapoint is addressed by its ise_id.
    /// </summary>
    public bool SetValue(string channelAddress, string datapointId, object value, out string error)
    {
      bool returnValue = false;

      error = "";

      // The value is formatted with the invariant culture and URL-encoded, so values containing
      // "&" or spaces keep the query string intact.
      string req = string.Format("http://{0}:{1}{2}statechange.cgi?ise_id={3}&new_value={4}", _ip, _port, _urlBase, datapointId, Uri.EscapeDataString(Convert.ToString(value, CultureInfo.InvariantCulture) ?? ""));

      if (!string.IsNullOrEmpty(_sid))
        req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

      string result;
      if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
      {
        try
        {
          StateChangeResponse.StateChangeResponse response = XML_Helper.XmlConvert.DeserializeObject<StateChangeResponse.StateChangeResponse>(result);

          // Success requires a Changed element in the reply; an empty or unexpected reply gives
          // "Error parsing response".
          if (response != null && response.Changed != null)
          {
            returnValue = true;
          }
          else
            error = "Error parsing response";
        }
        catch (Exception exc)
        {
          error += "Exception parsing xml to StateChangeResponse-object: " + exc.Message;
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Calls GetDevices with readAll and readMasterValues false, so only device and state lists are
    /// read, and Room, Function and MasterValues come back empty.
    /// </summary>
    public bool GetDynamicDeviceValues(out DeviceInfos deviceInfos, bool masterValuesBulkRequest, out string error)
    {
      return GetDevices(out deviceInfos, false, false, masterValuesBulkRequest, out error);
    }



    /// <summary>
    /// Returns a dictionary keyed by device ise_id; in bulk mode one request covers every id,
    /// otherwise one request is made per id.
    /// </summary>
    public bool GetMasterValues(List<string> deviceIds, out Dictionary<string, List<MasterValue>> masterValues, bool bulkRequest, out string error)
    {
      bool returnValue = false;

      error = "";

      // masterValues stays null in bulk mode when the request fails; in single mode it is always a
      // dictionary, possibly empty.
      masterValues = null;

      if (bulkRequest)
      {
        string str = "";
        // Joins the ids with commas: ["12", "34"] becomes "12,34"; an empty list gives an empty
        // device_id value.
        foreach (string s in deviceIds)
        {
          if (!string.IsNullOrEmpty(str))
            str += ",";

          str += s;
        }

        string req = string.Format("http://{0}:{1}{2}mastervalue.cgi?device_id={3}", _ip, _port, _urlBase, str);

        if (!string.IsNullOrEmpty(_sid))
          req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

        string result;
        if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
        {
          try
          {
            // Renames the bare mastervalue tags to mastervalues so the reply fits the MasterValues
            // class; tags carrying attributes do not match these literal strings and stay
            // unchanged.
            result = result.Replace("<mastervalue>", "<mastervalues>").Replace("</mastervalue>", "</mastervalues>");

            MasterValueListResponse.MasterValues masterValuesResponse = XML_Helper.XmlConvert.DeserializeObject<MasterValueListResponse.MasterValues>(result);

            masterValues = new Dictionary<string, List<MasterValue>>();

            if (masterValuesResponse != null && masterValuesResponse.Device != null)
            {
              foreach (MasterValueListResponse.Device masterValuesDevice in masterValuesResponse.Device)
              {
                // Dictionary.Add throws on a repeated device id, which lands in the catch and ends
                // bulk parsing with an exception message.
                masterValues.Add(masterValuesDevice.Ise_id, new List<MasterValue>());

                foreach (MasterValueListResponse.MasterValue masterValue in masterValuesDevice.Mastervalue)
                {
                  MasterValue m = new MasterValue();
                  m.Name = masterValue.Name;
                  m.Value = masterValue.Value;

                  masterValues[masterValuesDevice.Ise_id].Add(m);
                }
              }
              returnValue = true;
            }
            else
              error = "Error parsing response";
          }
          catch (Exception exc)
          {
            error = "Exception parsing xml to masterValues-object: " + exc.Message;
          }
        }
      }
      else
      {
        // Filled across all per-device requests; entries from successful requests stay even when
        // later ones fail.
        masterValues = new Dictionary<string, List<MasterValue>>();

        // Alle einzeln
        foreach (string s in deviceIds)
        {
          string req = string.Format("http://{0}:{1}{2}mastervalue.cgi?device_id={3}", _ip, _port, _urlBase, s);

          if (!string.IsNullOrEmpty(_sid))
            req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

          string result;
          // Each failed request overwrites error, so only the last failure's text is kept.
          if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
          {
            try
            {
              result = result.Replace("<mastervalue>", "<mastervalues>").Replace("</mastervalue>", "</mastervalues>");

              MasterValueListResponse.MasterValues masterValuesResponse = XML_Helper.XmlConvert.DeserializeObject<MasterValueListResponse.MasterValues>(result);


              if (masterValuesResponse != null && masterValuesResponse.Device != null)
              {
                foreach (MasterValueListResponse.Device masterValuesDevice in masterValuesResponse.Device)
                {
                  // A device id already added by an earlier reply throws here and is reported
                  // through the catch for this request only.
                  masterValues.Add(masterValuesDevice.Ise_id, new List<MasterValue>());

                  foreach (MasterValueListResponse.MasterValue masterValue in masterValuesDevice.Mastervalue)
                  {
                    MasterValue m = new MasterValue();
                    m.Name = masterValue.Name;
                    m.Value = masterValue.Value;

                    masterValues[masterValuesDevice.Ise_id].Add(m);
                  }
                }
                // In single mode the method returns true once any one request yields device data,
                // even if others fail.
                returnValue = true;
              }
            }
            catch (Exception exc)
            {
              error = "Exception parsing xml to masterValues-object: " + exc.Message;
            }
          }
        }
      }
      return returnValue;
    }

    /// <summary>
    /// programs is null when the request fails but an empty list when a reply parses without
    /// programs.
    /// </summary>
    public bool GetPrograms(out List<Program> programs, out string error)
    {
      bool returnValue = false;

      error = "";
      programs = null;

      string req = string.Format("http://{0}:{1}{2}programlist.cgi", _ip, _port, _urlBase);

      if (!string.IsNullOrEmpty(_sid))
        req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

      string result;
      if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
      {
        try
        {
          // Created before parsing, so a reply without Program elements returns an empty list
          // together with false.
          programs = new List<Program>();
          ProgramListResponse.ProgramList programListResponse = XML_Helper.XmlConvert.DeserializeObject<ProgramListResponse.ProgramList>(result);

          if (programListResponse != null && programListResponse.Program != null)
          {
            foreach (ProgramListResponse.Program p in programListResponse.Program)
            {
              Program pr = new Program();
              pr.Active = p.Active;
              pr.Description = p.Description;
              pr.Id = p.Id;
              pr.Name = p.Name;
              pr.Operate = p.Operate;
              pr.Timestamp = p.Timestamp;
              pr.Visible = p.Visible;

              programs.Add(pr);
            }

            returnValue = true;
          }
          else
            error = "Error parsing response";
        }
        catch (Exception exc)
        {
          error += "Exception parsing xml to ProgramList-object: " + exc.Message;
        }
      }
      return returnValue;
    }

    /// <summary>
    /// rssiList remains null unless the reply contains an Rssi collection.
    /// </summary>
    public bool GetRssi(out List<Rssi> rssiList, out string error)
    {
      bool returnValue = false;

      error = "";
      rssiList = null;

      // http://192.168.123.253:80/config/xmlapi/rssilist.cgi?sid=<sid>

      string req = string.Format("http://{0}:{1}{2}rssilist.cgi", _ip, _port, _urlBase);

      if (!string.IsNullOrEmpty(_sid))
        req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

      string result;
      if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
      {
        try
        {
          RssiListResponse.RssiList rssiListResponse = XML_Helper.XmlConvert.DeserializeObject<RssiListResponse.RssiList>(result);

          if (rssiListResponse != null && rssiListResponse.Rssi != null)
          {
            rssiList = new List<Rssi>();

            foreach (RssiListResponse.Rssi r in rssiListResponse.Rssi)
            {
              Rssi rssi = new Rssi();
              // Device, Rx and Tx are copied as delivered by the reply, without parsing the signal
              // values.
              rssi.Device = r.Device;
              rssi.Rx = r.Rx;
              rssi.Tx = r.Tx;

              rssiList.Add(rssi);
            }

            returnValue = true;
          }
          else
            error = "Error parsing response";
        }
        catch (Exception exc)
        {
          error += "Exception parsing xml to RssiList-object: " + exc.Message;
        }
      }
      return returnValue;
    }

    public bool ProgramAction(string id, bool active, bool visible, out string error)
    {
      bool returnValue = false;

      // http://192.168.123.253/config/xmlapi/programactions.cgi?program_id=****&active=true/false&visible=true/false
      error = "";

      // The flags are lowered so True becomes "true"; id is inserted as given.
      string req = string.Format("http://{0}:{1}{2}programactions.cgi?program_id={3}&active={4}&visible={5}", _ip, _port, _urlBase, id, active.ToString().ToLower(), visible.ToString().ToLower());

      if (!string.IsNullOrEmpty(_sid))
        req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

      string result;
      if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
      {
        try
        {
          ProgramActionsResponse.Result programActionResponse = XML_Helper.XmlConvert.DeserializeObject<ProgramActionsResponse.Result>(result);

          // Success only requires an Actions element in the reply; its content is not compared
          // with the requested flags.
          if (programActionResponse != null && programActionResponse.Actions != null)
          {
            returnValue = true;
          }
          else
            error = "Error parsing response";
        }
        catch (Exception exc)
        {
          error += "Exception parsing xml to ProgramActionsResponse-object: " + exc.Message;
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Starts a program by id; success requires the reply to name the same program id as started.
    /// </summary>
    public bool ProgramTrigger(string id, out string error)
    {
      bool returnValue = false;

      error = "";

      string req = string.Format("http://{0}:{1}{2}runprogram.cgi?program_id={3}", _ip, _port, _urlBase, id);

      if (!string.IsNullOrEmpty(_sid))
        req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

      string result;
      if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
      {
        try
        {
          RunProgramResponse.Result runProgramResponse = XML_Helper.XmlConvert.DeserializeObject<RunProgramResponse.Result>(result);

          // The echoed Program_id must equal id exactly; " 5" or "05" would not match "5" and
          // would give false.
          if (runProgramResponse != null && runProgramResponse.Started != null && runProgramResponse.Started.Program_id == id)
          {
            returnValue = true;
          }
          else
            error = "Error parsing response";
        }
        catch (Exception exc)
        {
          error += "Exception parsing xml to RunProgramResponse-object: " + exc.Message;
        }
      }
      return returnValue;
    }


    /// <summary>
    /// Returns notifications with id, name, timestamp and type; notifications stays null unless the
    /// reply has a Notification collection.
    /// </summary>
    public bool GetSystemNotifications(out List<SystemNotification> notifications, out string error)
    {
      // Auf der CCU3 nicht verfügbar

      bool returnValue = false;

      error = "";
      notifications = null;

      // http://192.168.123.253/config/xmlapi/systemNotification.cgi?sid=<sid>
      string req = string.Format("http://{0}:{1}{2}systemNotification.cgi", _ip, _port, _urlBase);

      if (!string.IsNullOrEmpty(_sid))
        req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

      string result;
      if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
      {
        try
        {
          SystemNotificationsResponse.SystemNotifications systemNotificationsResponse = XML_Helper.XmlConvert.DeserializeObject<SystemNotificationsResponse.SystemNotifications>(result);

          if (systemNotificationsResponse != null && systemNotificationsResponse.Notification != null)
          {
            notifications = new List<SystemNotification>();

            foreach (SystemNotificationsResponse.Notification n in systemNotificationsResponse.Notification)
            {
              SystemNotification sysNotification = new SystemNotification();
              sysNotification.Ise_id = n.Ise_id;
              sysNotification.Name = n.Name;
              sysNotification.Timestamp = n.Timestamp;
              sysNotification.Type = n.Type;

              notifications.Add(sysNotification);
            }
            returnValue = true;
          }
          else
            error = "Error parsing response";
        }
        catch (Exception exc)
        {
          error += "Exception parsing xml to SystemNotifications-object: " + exc.Message;
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Success depends only on the HTTP request succeeding; the reply body is not read.
    /// </summary>
    public bool ClearSystemNotifications(out string error)
    {
      bool returnValue = false;

      // http://192.168.123.253/config/xmlapi/systemNotificationClear.cgi?sid=<sid>

      error = "";

      string req = string.Format("http://{0}:{1}{2}systemNotificationClear.cgi", _ip, _port, _urlBase);

      if (!string.IsNullOrEmpty(_sid))
        req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

      string result;
      if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
      {
        try
        {
          // Müsste der Response sein, aber der ist auf der CCU3 nicht gefüllt
          returnValue = true;
        }
        catch (Exception exc)
        {
          error += "Exception parsing xml to RunProgramResponse-object: " + exc.Message;
        }
      }
      return returnValue;
    }

    /// <summary>
    /// vars stays null unless the reply contains a SystemVariable collection.
    /// </summary>
    public bool GetSystemVariables(out List<SystemVariable> vars, out string error)
    {
      bool returnValue = false;

      error = "";
      vars = null;

      // http://192.168.123.253/config/xmlapi/sysvarlist.cgi?sid=<sid>
      string req = string.Format("http://{0}:{1}{2}sysvarlist.cgi", _ip, _port, _urlBase);

      if (!string.IsNullOrEmpty(_sid))
        req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

      string result;
      if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
      {
        try
        {
          SystemVariablesResponse.SystemVariables systemVariablesResponse = XML_Helper.XmlConvert.DeserializeObject<SystemVariablesResponse.SystemVariables>(result);

          if (systemVariablesResponse != null && systemVariablesResponse.SystemVariable != null)
          {
            vars = new List<SystemVariable>();

            foreach (SystemVariablesResponse.SystemVariable s in systemVariablesResponse.SystemVariable)
            {
              SystemVariable sv = new SystemVariable();
              sv.Ise_id = s.Ise_id;
              sv.Name = s.Name;
              sv.Type = s.Type;
              sv.Unit = s.Unit;
              // Value is copied as delivered by the reply, without conversion according to Type or
              // Unit.
              sv.Value = s.Value;

              vars.Add(sv);
            }
            returnValue = true;
          }
          else
            error = "Error parsing response";
        }
        catch (Exception exc)
        {
          error += "Exception parsing xml to SystemVariables-object: " + exc.Message;
        }
      }
      return returnValue;
    }

    /// <summary>
    /// deviceId, name and value are placed into the query as given, without encoding, so callers
    /// pass text that is already query-safe.
    /// </summary>
    public bool SetMasterValue(string deviceId, string name, string value, out string error)
    {
      bool returnValue = false;

      error = "";

      string req = string.Format("http://{0}:{1}{2}mastervaluechange.cgi?device_id={3}&name={4}&value={5}", _ip, _port, _urlBase, deviceId, name, value);

      if (!string.IsNullOrEmpty(_sid))
        req += req.IndexOf("?") > 0 ? "&sid=" + _sid : "?sid=" + _sid;

      string result;
      if (WebRequests.Request(req, null, null, null, _timeout, WebRequestTypes.GET, QueryFormat.Form, out result, out error, false, Encoding.GetEncoding("ISO-8859-1"), null, false))
      {
        try
        {
          // Same tag rename as in GetMasterValues so the reply deserializes as the Mastervalues
          // class.
          result = result.Replace("<mastervalue>", "<mastervalues>").Replace("</mastervalue>", "</mastervalues>");
          MasterValueChangeResponse.Mastervalues response = XML_Helper.XmlConvert.DeserializeObject<MasterValueChangeResponse.Mastervalues>(result);

          if (response != null)
          {
            // The echoed device id, name and value must all equal the arguments exactly; otherwise
            // the result is false with error left empty.
            if (response.Device != null && response.Device.Mastervalue != null && response.Device.Ise_id == deviceId && response.Device.Mastervalue.Name == name && response.Device.Mastervalue.Value == value)
            {
              returnValue = true;
            }
          }
        }
        catch (Exception exc)
        {
          // The message names StateChangeResponse, although the type parsed here is
          // MasterValueChangeResponse.
          error += "Exception parsing xml to StateChangeResponse-object: " + exc.Message;
        }
      }
      return returnValue;
    }
  }
}
