/*
 * Talks to a home-automation HTTP interface at connection.Server. It logs in to get a session id,
 * reads the device list as XML, and sends switch, level, heating and colour commands to one device
 * named by its ain. The classes at the top map the device-list XML for XmlSerializer, and
 * Deserialize turns the fetched text into a Devicelist tree of them, with every value kept as a
 * string. GetSessionId must succeed first, because it stores the id in connection.SessionId and
 * every later request sends that field as the sid parameter. Each Set method builds a GET url,
 * returns it and the raw reply through out parameters, swallows any exception, and reports success
 * only when the reply matches what it expects the server to echo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;
using Sydefen.Definitions;
using Sydefen.Definitions.AvmAHA;
using Sydefen.Utils.NetworkAndWebClasses;

namespace Sydefen.ComponentUtils.AvmAHA
{
  /// <summary>
  /// Maps one device element. Attributes and child elements land in string properties or nested
  /// mapping objects, and any child missing from the XML stays null, so callers must null-check
  /// before reading nested values such as Hkr.Tist. Repeated button elements are collected into the
  /// Button list in document order.
  /// </summary>
  [XmlRoot(ElementName = "device")]
  public class Device
  {
    [XmlElement(ElementName = "present")]
    public string Present { get; set; }
    [XmlElement(ElementName = "txbusy")]
    public string Txbusy { get; set; }
    [XmlElement(ElementName = "name")]
    public string Name { get; set; }
    [XmlElement(ElementName = "switch")]
    public Switch Switch { get; set; }
    [XmlElement(ElementName = "simpleonoff")]
    public Simpleonoff Simpleonoff { get; set; }
    [XmlElement(ElementName = "powermeter")]
    public Powermeter Powermeter { get; set; }
    [XmlElement(ElementName = "temperature")]
    public Temperature Temperature { get; set; }
    [XmlAttribute(AttributeName = "identifier")]
    public string Identifier { get; set; }
    [XmlAttribute(AttributeName = "id")]
    public string Id { get; set; }
    [XmlAttribute(AttributeName = "functionbitmask")]
    public string Functionbitmask { get; set; }
    [XmlAttribute(AttributeName = "fwversion")]
    public string Fwversion { get; set; }
    [XmlAttribute(AttributeName = "manufacturer")]
    public string Manufacturer { get; set; }
    [XmlAttribute(AttributeName = "productname")]
    public string Productname { get; set; }
    [XmlElement(ElementName = "battery")]
    public string Battery { get; set; }
    [XmlElement(ElementName = "batterylow")]
    public string Batterylow { get; set; }
    [XmlElement(ElementName = "humidity")]
    public Humidity Humidity { get; set; }
    [XmlElement(ElementName = "button")]
    public List<Button> Button { get; set; }
    [XmlElement(ElementName = "hkr")]
    public Hkr Hkr { get; set; }
    [XmlElement(ElementName = "levelcontrol")]
    public Levelcontrol Levelcontrol { get; set; }
    [XmlElement(ElementName = "colorcontrol")]
    public Colorcontrol Colorcontrol { get; set; }
    [XmlElement(ElementName = "etsiunitinfo")]
    public Etsiunitinfo Etsiunitinfo { get; set; }
  }

  [XmlRoot(ElementName = "levelcontrol")]
  public class Levelcontrol
  {
    [XmlElement(ElementName = "level")]
    public string Level { get; set; }
    [XmlElement(ElementName = "levelpercentage")]
    public string Levelpercentage { get; set; }
  }

  /// <summary>
  /// Mixes attributes (the mode and support flags) with child elements (the colour values); moving
  /// a property between XmlAttribute and XmlElement changes which part of the XML it is read from.
  /// </summary>
  [XmlRoot(ElementName = "colorcontrol")]
  public class Colorcontrol
  {
    [XmlElement(ElementName = "hue")]
    public string Hue { get; set; }
    [XmlElement(ElementName = "saturation")]
    public string Saturation { get; set; }
    [XmlElement(ElementName = "unmapped_hue")]
    public string Unmapped_hue { get; set; }
    [XmlElement(ElementName = "unmapped_saturation")]
    public string Unmapped_saturation { get; set; }
    [XmlElement(ElementName = "temperature")]
    public string Temperature { get; set; }
    [XmlAttribute(AttributeName = "supported_modes")]
    public string Supported_modes { get; set; }
    [XmlAttribute(AttributeName = "current_mode")]
    public string Current_mode { get; set; }
    [XmlAttribute(AttributeName = "fullcolorsupport")]
    public string Fullcolorsupport { get; set; }
    [XmlAttribute(AttributeName = "mapped")]
    public string Mapped { get; set; }
  }

  [XmlRoot(ElementName = "etsiunitinfo")]
  public class Etsiunitinfo
  {
    [XmlElement(ElementName = "etsideviceid")]
    public string Etsideviceid { get; set; }
    [XmlElement(ElementName = "unittype")]
    public string Unittype { get; set; }
    [XmlElement(ElementName = "interfaces")]
    public string Interfaces { get; set; }
  }

  [XmlRoot(ElementName = "humidity")]
  public class Humidity
  {
    [XmlElement(ElementName = "rel_humidity")]
    public string Rel_humidity { get; set; }
  }

  [XmlRoot(ElementName = "button")]
  public class Button
  {
    [XmlElement(ElementName = "name")]
    public string Name { get; set; }
    [XmlElement(ElementName = "lastpressedtimestamp")]
    public string Lastpressedtimestamp { get; set; }
    [XmlAttribute(AttributeName = "identifier")]
    public string Identifier { get; set; }
    [XmlAttribute(AttributeName = "id")]
    public string Id { get; set; }
  }

  [XmlRoot(ElementName = "nextchange")]
  public class Nextchange
  {
    [XmlElement(ElementName = "endperiod")]
    public string Endperiod { get; set; }
    [XmlElement(ElementName = "tchange")]
    public string Tchange { get; set; }
  }

  /// <summary>
  /// Every reading is kept as the raw text of its element, so units and scaling are left to whoever
  /// parses these strings.
  /// </summary>
  [XmlRoot(ElementName = "hkr")]
  public class Hkr
  {
    [XmlElement(ElementName = "tist")]
    public string Tist { get; set; }
    [XmlElement(ElementName = "tsoll")]
    public string Tsoll { get; set; }
    [XmlElement(ElementName = "absenk")]
    public string Absenk { get; set; }
    [XmlElement(ElementName = "komfort")]
    public string Komfort { get; set; }
    [XmlElement(ElementName = "lock")]
    public string Lock { get; set; }
    [XmlElement(ElementName = "devicelock")]
    public string Devicelock { get; set; }
    [XmlElement(ElementName = "errorcode")]
    public string Errorcode { get; set; }
    [XmlElement(ElementName = "windowopenactiv")]
    public string Windowopenactiv { get; set; }
    [XmlElement(ElementName = "windowopenactiveendtime")]
    public string Windowopenactiveendtime { get; set; }
    [XmlElement(ElementName = "boostactive")]
    public string Boostactive { get; set; }
    [XmlElement(ElementName = "boostactiveendtime")]
    public string Boostactiveendtime { get; set; }
    [XmlElement(ElementName = "batterylow")]
    public string Batterylow { get; set; }
    [XmlElement(ElementName = "battery")]
    public string Battery { get; set; }
    [XmlElement(ElementName = "nextchange")]
    public Nextchange Nextchange { get; set; }
    [XmlElement(ElementName = "summeractive")]
    public string Summeractive { get; set; }
    [XmlElement(ElementName = "holidayactive")]
    public string Holidayactive { get; set; }
  }

  /// <summary>
  /// The root type that GetDevices deserializes into. Its XmlRoot name must match the top element
  /// of the fetched XML, or XmlSerializer throws and GetDevices returns false.
  /// </summary>
  [XmlRoot(ElementName = "devicelist")]
  public class Devicelist
  {
    [XmlElement(ElementName = "device")]
    public List<Device> Device { get; set; }
    [XmlAttribute(AttributeName = "version")]
    public string Version { get; set; }
    [XmlAttribute(AttributeName = "fwversion")]
    public string Fwversion { get; set; }
  }

  public static class Functions
  {
    /// <summary>
    /// The Switch-prefixed members are aliases with the same numeric values, so SwitchCmd.SwitchOn
    /// equals SwitchCmd.On and the equality tests in SetSwitch and SetSimpleSwitch treat both names
    /// alike.
    /// </summary>
    public enum SwitchCmd
    {
      On = 0,
      Off = 1,
      Toggle = 2,
      SwitchOn = On,
      SwitchOff = Off,
      SwitchToggle = Toggle
    }

    public static bool GetSessionId(ConnectionConfig connection)
    {
      // Starts empty so that an exception before any SID is read leaves a value the final check
      // rejects.
      string session_id = "";
      try
      {
        var doc = XDocument.Load("http://" + connection.Server + @"/login_sid.lua");

        session_id = Helper.fl_Get_Value_of_Node_in_XDocument_by_NodeName(doc, "SID");

        // An all-zero SID from the first request triggers a second request: the Challenge node and
        // the password are handed to Helper to build the response, which is sent together with the
        // user name, and the SID from that reply replaces the first one.
        if (session_id == "0000000000000000")
        {
          var response = Helper.fl_GetResponse_by_TempUser_Passwort(Helper.fl_Get_Value_of_Node_in_XDocument_by_NodeName(doc, "Challenge"), connection.Password);

          doc = XDocument.Load("http://" + connection.Server + @"/login_sid.lua?username=" + connection.User + "&response=" + response);
          session_id = Helper.fl_Get_Value_of_Node_in_XDocument_by_NodeName(doc, "SID");
        }
      }
      catch (Exception)
      { }

      // Runs even after an exception, so a SID read before the failure is still judged here. Only
      // a non-empty, non-zero value is stored; otherwise connection.SessionId keeps its previous
      // value and the method returns false.
      if (!string.IsNullOrEmpty(session_id) && !session_id.Equals("0000000000000000"))
      {
        connection.SessionId = session_id;
        return true;
      }
      return false;
    }


    /// <summary>
    /// Fetches the device list with the stored session id and gives the caller both the XML text
    /// and its parsed form.
    /// </summary>
    public static bool GetDevices(ConnectionConfig connection, out string response, out Devicelist devices)
    {
      bool result = false;
      response = "";
      devices = null;

      try
      {
        var doc = XDocument.Load("http://" + connection.Server + @"/webservices/homeautoswitch.lua?switchcmd=getdevicelistinfos&sid=" + connection.SessionId);
        // XDocument.ToString yields the XML without its declaration; this same text is returned to
        // the caller and passed to Deserialize.
        response = doc.ToString();

        devices = Deserialize<Devicelist>(response);
        // Set only when both the load and the deserialization succeeded. If deserialization
        // throws, response still holds the fetched text while devices stays null and the result is
        // false.
        result = true;

      }
      catch (Exception)
      { }

      return result;
    }

    public static bool SetSwitch(ConnectionConfig connection, string ain, SwitchCmd cmd, out string response, out string url)
    {
      bool result = false;
      response = "";
      url = "";

      string suffix = "";
      // The suffix is appended to setswitch, giving setswitchon, setswitchoff or setswitchtoggle.
      // A cast value outside the three members leaves the suffix empty, sends plain setswitch, and
      // can never pass the check below, so the method returns false.
      if (cmd == SwitchCmd.On)
        suffix = "on";
      else if (cmd == SwitchCmd.Off)
        suffix = "off";
      else if (cmd == SwitchCmd.Toggle)
        suffix = "toggle";

      try
      {
        url = "http://" + connection.Server + @"/webservices/homeautoswitch.lua?ain=" + ain + @"&switchcmd=setswitch" + suffix + "&sid=" + connection.SessionId;
        // connection.Timeout is multiplied by 1000 before it is passed to the request.
        WebRequests.Request(url, null, null, null, connection.Timeout * 1000, WebRequestTypes.GET, QueryFormat.Text, out response, out string responseInfo, false, null, null, false);

        // On must be answered with "1" and Off with "0", while Toggle accepts either because the
        // resulting state is not known in advance. Equals is exact and case-sensitive, so any
        // extra characters in the reply count as failure.
        result = (cmd == SwitchCmd.On && response.Equals("1")) || (cmd == SwitchCmd.Off && response.Equals("0")) || (cmd == SwitchCmd.Toggle && (response.Equals("0") || response.Equals("1")));
      }
      catch (Exception)
      { }

      return result;
    }

    public static bool SetSimpleSwitch(ConnectionConfig connection, string ain, SwitchCmd cmd, out string response, out string url)
    {
      bool result = false;
      response = "";
      url = "";

      string suffix = "";
      // Unlike SetSwitch, this command sends the state as a number, and success means the router
      // echoed exactly the value sent, or for toggle either resulting state.
      if (cmd == SwitchCmd.On)
        suffix = "1";
      else if (cmd == SwitchCmd.Off)
        suffix = "0";
      else if (cmd == SwitchCmd.Toggle)
        suffix = "2";

      try
      {
        // The command name is fixed and the state travels in the onoff parameter, unlike
        // SetSwitch, which folds the state into the command name.
        url = "http://" + connection.Server + @"/webservices/homeautoswitch.lua?ain=" + ain + @"&switchcmd=setsimpleonoff&onoff="+suffix+"&sid=" + connection.SessionId;
        WebRequests.Request(url, null, null, null, connection.Timeout * 1000, WebRequestTypes.GET, QueryFormat.Text, out response, out string responseInfo, false, null, null, false);

        result = response.Equals(suffix) || (cmd == SwitchCmd.Toggle && (response.Equals("0") || response.Equals("1")));
      }
      catch (Exception)
      { }

      return result;
    }

    /// <summary>
    /// Being a byte, level can only be 0 to 255; it is written into the url in decimal form.
    /// </summary>
    public static bool SetLevel(ConnectionConfig connection, string ain, Byte level, out string response, out string url)
    {
      bool result = false;
      response = "";
      url = "";

      try
      {
        url = $@"http://{connection.Server}/webservices/homeautoswitch.lua?ain={ain}&switchcmd=setlevel&level={level}&sid={connection.SessionId}";
        WebRequests.Request(url, null, null, null, connection.Timeout * 1000, WebRequestTypes.GET, QueryFormat.Text, out response, out string responseInfo, false, null, null, false);

        // Success requires the reply to be the same decimal text, e.g. level 128 must come back as
        // "128".
        result = response.Equals(level.ToString());
      }
      catch (Exception)
      { }

      return result;
    }

    public static bool SetBoost(ConnectionConfig connection, string ain, DateTime endTime, out string response, out string url)
    {
      bool result = false;
      response = "";
      url = "";

      try
      {
        DateTime startTime = new DateTime(1970, 1, 1);
        // Counts whole seconds from 1970-01-01 to endTime converted to UTC, and the int cast drops
        // fractions, so an end time 90.7 seconds after that instant is sent as "90". An endTime
        // whose Kind is Unspecified is treated as local time by ToUniversalTime.
        var endtimestamp = ((int)(endTime.ToUniversalTime() - startTime).TotalSeconds).ToString();

        url = "http://" + connection.Server + @"/webservices/homeautoswitch.lua?ain=" + ain + @"&switchcmd=sethkrboost&endtimestamp=" + endtimestamp + "&sid=" + connection.SessionId;
        WebRequests.Request(url, null, null, null, connection.Timeout * 1000, WebRequestTypes.GET, QueryFormat.Text, out response, out string responseInfo, false, null, null, false);

        // The server must echo the exact timestamp that was sent for the boost to count as set.
        result = response.Equals(endtimestamp);
      }
      catch (Exception)
      { }

      return result;
    }

    public static bool SetWindowOpen(ConnectionConfig connection, string ain, DateTime endTime, out string response, out string url)
    {
      bool result = false;
      response = "";
      url = "";

      try
      {
        DateTime startTime = new DateTime(1970, 1, 1);
        // Same seconds-since-1970 conversion as SetBoost, and the same echo check below; only the
        // command name differs.
        var endtimestamp = ((int)(endTime.ToUniversalTime() - startTime).TotalSeconds).ToString();

        url = "http://" + connection.Server + @"/webservices/homeautoswitch.lua?ain=" + ain + @"&switchcmd=sethkrwindowopen&endtimestamp=" + endtimestamp + "&sid=" + connection.SessionId;
        WebRequests.Request(url, null, null, null, connection.Timeout * 1000, WebRequestTypes.GET, QueryFormat.Text, out response, out string responseInfo, false, null, null, false);

        result = response.Equals(endtimestamp);
      }
      catch (Exception)
      { }

      return result;
    }

    public static bool SetTemperature(ConnectionConfig connection, string ain, double temp, out string response, out string url)
    {
      bool result = false;
      response = "";
      url = "";

      try
      {
        string value;

        // Sends the target in half-degree units, rounded down: 21.7 becomes 43.4 and then 43, i.e.
        // 21.5 degrees, and -0.2 becomes -1. Because of the Floor the value is whole, so
        // Convert.ToString produces no decimal separator.
        double dbl_rounded = Math.Floor(temp * 2) ;
        value = Convert.ToString(dbl_rounded);

        url = "http://" + connection.Server + @"/webservices/homeautoswitch.lua?ain=" + ain + "&switchcmd=sethkrtsoll&param=" + value + "&sid=" + connection.SessionId;
        WebRequests.Request(url, null, null, null, connection.Timeout * 1000, WebRequestTypes.GET, QueryFormat.Text, out response, out string responseInfo, false, null, null, false);

        // The echo must equal the doubled, floored value, not the temperature the caller passed.
        result = response.Equals(value);
      }
      catch (Exception)
      { }

      return result;
    }

    /// <summary>
    /// Sends colorTemp unchanged and treats the call as successful only when the reply is the same
    /// number as text.
    /// </summary>
    internal static bool SetColorTemperature(ConnectionConfig connection, string ain, uint colorTemp, out string response, out string url)
    {
      bool result = false;
      response = "";
      url = "";

      try
      {
        url = $"http://{connection.Server}/webservices/homeautoswitch.lua?ain={ain}&switchcmd=setcolortemperature&temperature={colorTemp}&sid={connection.SessionId}";
        WebRequests.Request(url, null, null, null, connection.Timeout * 1000, WebRequestTypes.GET, QueryFormat.Text, out response, out string responseInfo, false, null, null, false);

        result = response.Equals(colorTemp.ToString());
      }
      catch (Exception)
      { }

      return result;
    }

    internal static bool SetColor(ConnectionConfig connection, string ain, uint? hue, uint? sat, out string response, out string url)
    {
      bool result = false;
      response = "";
      url = "";

      // Both hue and saturation are required; if either is null no request is made, url stays
      // empty and the method returns false.
      if (hue.HasValue && sat.HasValue)
      {
        try
        {
          url = $"http://{connection.Server}/webservices/homeautoswitch.lua?ain={ain}&switchcmd=setunmappedcolor&hue={hue}&saturation={sat}&sid={connection.SessionId}";
          WebRequests.Request(url, null, null, null, connection.Timeout * 1000, WebRequestTypes.GET, QueryFormat.Text, out response, out string responseInfo, false, null, null, false);

          // Only the hue is compared with the reply, e.g. hue 120 with saturation 200 succeeds on
          // a reply of "120" whatever happened to the saturation.
          result = response.Equals(hue.ToString());
        }
        catch (Exception)
        { }
      }

      return result;
    }

    /// <summary>
    /// Parses XML text into T with XmlSerializer. A null string returns default(T), which is null
    /// for the mapping classes above. Malformed XML, or a root element that does not match T,
    /// throws to the caller, which GetDevices catches.
    /// </summary>
    public static T Deserialize<T>(string xmlString)
    {
      if (xmlString == null)
      {
        return default(T);
      }

      // A new serializer is built on every call; nothing is cached between calls.
      var serializer = new XmlSerializer(typeof(T));

      using (var reader = new StringReader(xmlString))
      {
        return (T)serializer.Deserialize(reader);
      }
    }
  }
}
