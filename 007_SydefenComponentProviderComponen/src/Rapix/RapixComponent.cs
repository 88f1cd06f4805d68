/*
 * Connects a lighting controller, reached through RapixWrapper, to the component framework's
 * shared properties. InitStaticProperties registers the persisted settings and the fixed and
 * per-DALI-line shared properties. InitDynamicProperties creates one group of shared properties
 * for each zone, scene, operating property and flag channel, and FillChannelMap builds the lookups
 * that map shared property names and controller numbers back to channel IDs. Once the driver is
 * enabled, InitRapix runs on a background task: it opens and logs in, turns on events, and starts
 * a connection check timer and a status poll timer. Writes to shared properties go through the
 * SPHandler_* methods, which become controller commands. Controller messages come back through
 * _Rapix_OnRapixMessageReceived, which parses them and publishes the values, while _driverEnabled,
 * _rapix, _connected and _lastResponseFromRapix are shared across the timer, event and handler
 * threads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Timers;
using System.Linq;
using System.Threading.Tasks;
using Sydefen.ComponentUtils.Rapix;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Rapix;
using Sydefen.Definitions.DataPoint;
using Sydefen.Component.Definitions;
using Sydefen.Utils.Conversion;
using SerializableKeyValuePairs = Sydefen.Definitions.SerializableKeyValuePairs;

namespace Sydefen.ComponentProvider.Components.Rapix
{
  
  /// <summary>
  /// Component that exposes the zones, scenes, operating properties, flags and four DALI lines of
  /// one controller as shared properties; all controller traffic goes through the single _rapix
  /// wrapper instance, which is replaced each time the device is reopened.
  /// </summary>
  public class RapixComponent: SydefenComponent
  {
    #region const

    private const int MaxNumberOfDaliLines = 4;

    #endregion

    #region private members

    /// <summary>
    /// Time of the last message event from the controller, set only in
    /// _Rapix_OnRapixMessageReceived; starting at MinValue means the first connection check that
    /// finds no message at all sees a huge gap and reopens the device.
    /// </summary>
    private DateTime _lastResponseFromRapix = DateTime.MinValue;

    /// <summary>
    /// Runtime driver switch that gates OpenRapix, the connection check, UpdateDaliStates and every
    /// command handler except SPHandler_DriverOnOff; it is loaded from PropertyEnableDriver in
    /// AfterLoad, TurnOn and TriggerDriverOnOff, and set directly by the DriverOnOff shared
    /// property.
    /// </summary>
    private bool _driverEnabled = false;

    /// <summary>
    /// Fade time per zone number (RapixNumber), persisted as the runtime value "RTDB_FadeTimes";
    /// AfterLoad fills it from the stored list and then adds the default for missing channels, and
    /// a successful fade time write updates one entry and stores the whole map again.
    /// </summary>
    private Dictionary<int, ushort> _FadeTime = new Dictionary<int, ushort>();
    /// <summary>
    /// Controller wrapper; null until OpenRapix creates one and again after a successful
    /// CloseRapix, and replaced by a fresh instance on every reopen.
    /// </summary>
    private RapixWrapper _rapix = null;
    /// <summary>
    /// Marked volatile so that values written by the init task and the timer thread are seen by
    /// handler threads; it is true only after a successful login and is cleared by CloseRapix.
    /// </summary>
    private volatile bool _connected = false;

    /// <summary>
    /// Zone channel name to channel ID string, for DALI channels only; zone handlers strip the
    /// suffix from the incoming shared property name and look the result up here.
    /// </summary>
    private Dictionary<string, string> _channelMapZoneNameToId = new Dictionary<string, string>();
    /// <summary>
    /// Zone number as reported by the controller to channel ID string, used when parsing zone
    /// status messages.
    /// </summary>
    private Dictionary<int, string> _channelMapZoneNumberToId = new Dictionary<int, string>();
    /// <summary>
    /// Scene channel name to channel ID string, used by the scene command handlers.
    /// </summary>
    private Dictionary<string, string> _channelMapSceneNameToId = new Dictionary<string, string>();
    /// <summary>
    /// Scene number from the controller to channel ID string, used when parsing scene replies.
    /// </summary>
    private Dictionary<int, string> _channelMapSceneNumberToId = new Dictionary<int, string>();
    /// <summary>
    /// Full shared property name of an operating property channel to its channel ID, so
    /// SPHandler_PropertyValue can look up sharedProperty.Name directly without stripping a suffix.
    /// </summary>
    private Dictionary<string, string> _channelMapPropertySpNameToId = new Dictionary<string, string>();
    /// <summary>
    /// Operating property ID as reported by the controller to channel ID, used for the pairs in
    /// property status replies.
    /// </summary>
    private Dictionary<int, string> _channelMapPropertyNumberToId = new Dictionary<int, string>();
    /// <summary>
    /// Full shared property name of a flag channel to its channel ID, used by SPHandler_FlagState.
    /// </summary>
    private Dictionary<string, string> _channelMapFlagSpNameToId = new Dictionary<string, string>();
    /// <summary>
    /// Two-level lookup, group ID to flag ID to channel ID, because flag replies address a flag by
    /// group and flag number together; e.g. group 2 flag 7 is found as [2][7].
    /// </summary>
    private Dictionary<int, Dictionary<int, string>> _channelMapFlagNumberToId = new Dictionary<int, Dictionary<int, string>>();

    /// <summary>
    /// Connection check timer with a fixed 10 s interval, created by StartConnectionCheckTimer and
    /// dropped by StopConnectioncheckTimer.
    /// </summary>
    private Timer _connectionCheckTimer = null;
    /// <summary>
    /// Poll timer for operating properties, flags and DALI line status; its interval is
    /// PropertyDaliUpdateInterval minutes.
    /// </summary>
    private Timer _daliUpdateTimer = null;

    /// <summary>
    /// Set by CleanUp and cleared by InitRapix; the connection check callback restarts its timer
    /// only while this is false, so a check already in progress at shutdown does not revive the
    /// timer.
    /// </summary>
    private bool _stopRequested = false;
    
    /// <summary>
    /// Lock held while the three SetDynamicSharedProperties methods run their trimmers, so only one
    /// channel list rebuild touches SharedProperties at a time.
    /// </summary>
    private object _lockOutputList = new object();
    
    /// <summary>
    /// ConnectionState output: sent with _connected at the end of each OpenRapix attempt that gets
    /// past wrapper creation, and sent as false right away when the DriverOnOff input switches the
    /// driver off.
    /// </summary>
    private SharedProperty _spOutConnectionState = null;
    /// <summary>
    /// SendResults output carrying the timestamped request/response text built by
    /// PrintSendZoneResponse and PrintSendSceneResponse.
    /// </summary>
    private SharedProperty _spOutSendResponses = null;
    /// <summary>
    /// StatusEvents output that receives every raw JSON message from the controller, prefixed with
    /// date and time, before the message is parsed.
    /// </summary>
    private SharedProperty _spOutStatusUpdates = null;
    /// <summary>
    /// Debug output for timestamped error and status messages from connection setup, parsing and
    /// ignored triggers.
    /// </summary>
    private SharedProperty _spOutDebug = null;

    //Dali
    private SharedProperty[] _spOutDaliLineTrigger = new SharedProperty[MaxNumberOfDaliLines];
    private SharedProperty[] _spOutDaliLineResult = new SharedProperty[MaxNumberOfDaliLines];
    /// <summary>
    /// OK flag per DALI line, true when the line status field of a Line_GetStatusRep reply is 0.
    /// </summary>
    private SharedProperty[] _spOutDaliLineOk = new SharedProperty[MaxNumberOfDaliLines];
    /// <summary>
    /// Unknown flag per DALI line, taken from bit value 1 of the line status field.
    /// </summary>
    private SharedProperty[] _spOutDaliLineUnknown = new SharedProperty[MaxNumberOfDaliLines];
    /// <summary>
    /// Failure flag per DALI line, taken from bit value 16 of the line status field.
    /// </summary>
    private SharedProperty[] _spOutDaliLineFailure = new SharedProperty[MaxNumberOfDaliLines];
    /// <summary>
    /// Zero-based line index to device index 0 to 63 to the third field of that device's triple in
    /// the latest Line_GetStatusRep; read by SPHandler_DaliTestTrigger and cleared on each
    /// InitRapix.
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> _daliLineDeviceErrors = new Dictionary<int, Dictionary<int, int>>();

    //Manage-Trigger
    private SharedProperty _spInAllZonesState = null;
    /// <summary>
    /// DriverOnOff shared property with bool output and bool input; writes go to
    /// SPHandler_DriverOnOff, and the current runtime state is sent out in
    /// SendValuesAfterAllComponentsAreTurnedOn.
    /// </summary>
    private SharedProperty _spInOutDriverOnOff = null;

    #endregion

    #region Properties

    /// <summary>
    /// Server address passed to _rapix.Open and copied into the ServerData of all three channel
    /// lists.
    /// </summary>
    public string PropertyServer
    {
      get { return (string)this.GetValue("Server"); }
      set { this.SetValue("Server", value);  }
    }

    /// <summary>
    /// Login user for System_Login, also copied into the three ServerData objects.
    /// </summary>
    public string PropertyUser
    {
      get { return (string)this.GetValue("User"); }
      set { this.SetValue("User", value);  }
    }

    /// <summary>
    /// Persisted driver switch stored under "PropertyDriverOnOff" with default true; the runtime
    /// copy in _driverEnabled can diverge from it until the next TurnOn or AfterLoad.
    /// </summary>
    public bool PropertyEnableDriver
    {
      get { return (bool)this.GetValue("PropertyDriverOnOff"); }
      set { this.SetValue("PropertyDriverOnOff", value); }
    }

    /// <summary>
    /// Password kept AES-encrypted in the stored property; the getter returns the decrypted text
    /// and the setter encrypts.
    /// </summary>
    public string PropertyPassword
    {
      get 
      {
        // Any exception while decrypting yields an empty password, so the ServerData constructors
        // and the login call never see an exception from this getter.
        try
        {
          return Crypto.DecryptStringAES((string)this.GetValue("Password"),
                                         "<password-encryption-key>");
        }
        catch
        {
          return "";
        }
        
      }
      // Only the encrypted form goes into the stored "Password" value; reading it back goes
      // through the getter above.
      set 
      {
        this.SetValue("Password", 
                      Crypto.EncryptStringAES(value, "<password-encryption-key>"));
      }
    }

    /// <summary>
    /// Timeout in seconds; OpenRapix multiplies by 1000 for the wrapper, so the default 3 gives
    /// 3000 ms.
    /// </summary>
    public int PropertyTimeout
    {
      get { return (int)this.GetValue("Timeout"); }
      set { this.SetValue("Timeout", value); }
    }

    /// <summary>
    /// Poll interval in minutes; StartDaliUpdateTimer multiplies by 60000, so the default 1 gives a
    /// 60000 ms timer.
    /// </summary>
    public int PropertyDaliUpdateInterval
    {
      get { return (int)this.GetValue("DaliStateUpdateInterval"); }
      set { this.SetValue("DaliStateUpdateInterval", value); }
    }

    /// <summary>
    /// Fade time given to channels that have no stored entry in _FadeTime; AfterLoad casts it to
    /// ushort.
    /// </summary>
    public int PropertyDefaultFadeTime
    {
      get { return (int)this.GetValue("DefaultFadeTime"); }
      set { this.SetValue("DefaultFadeTime", value); }
    }

    /// <summary>
    /// When true, the stored fade times are sent to the controller once after startup, and only if
    /// the startup login succeeded.
    /// </summary>
    public bool PropertySendFadeTimeAtStartup
    {
      get { return (bool)this.GetValue("SendFadeTimeAtStartup"); }
      set { this.SetValue("SendFadeTimeAtStartup", value); }
    }



    /// <summary>
    /// Zone and scene channel list; RapixType decides whether a channel gets zone or scene shared
    /// properties.
    /// </summary>
    public RapixChannelList PropertyChannels
    {
      get 
      {
        return (RapixChannelList)this.GetValue("Channels");
      }
      set { this.SetValue("Channels", value); }
    }

    /// <summary>
    /// Operating property channel list; each channel gets one byte-valued shared property.
    /// </summary>
    public RapixPropertyChannelList PropertyOperatingProperties
    {
      get
      {
        return (RapixPropertyChannelList)this.GetValue("Properties");
      }
      set { this.SetValue("Properties", value); }
    }

    /// <summary>
    /// Flag channel list; each channel gets one bool shared property addressed by GroupId and
    /// FlagId.
    /// </summary>
    public RapixFlagChannelList PropertyFlags
    {
      get
      {
        return (RapixFlagChannelList)this.GetValue("Flags");
      }
      set { this.SetValue("Flags", value); }
    }

    #endregion

    #region public members

    /// <summary>
    /// Registers the persisted settings with their defaults, creates the fixed and per-line shared
    /// properties, and finally seeds ServerData; the properties must be added first because the
    /// getters used at the end read them.
    /// </summary>
    public override void InitStaticProperties()
    {            
      base.InitStaticProperties();

      // The three channel lists start empty; changes arrive through TriggerValue, which routes
      // them to TriggerZones, TriggerProperties or TriggerFlags.
      base.AddProperty("Channels", typeof(RapixChannelList),
                       (ushort)CompPropAttribute.eExclusive, new RapixChannelList());
      base.AddProperty("Properties", typeof(RapixPropertyChannelList),
                       (ushort)CompPropAttribute.eExclusive, new RapixPropertyChannelList());
      base.AddProperty("Flags", typeof(RapixFlagChannelList),
                       (ushort)CompPropAttribute.eExclusive, new RapixFlagChannelList());

      // The defaults below apply until a saved value replaces them: driver on, empty server and
      // credentials, 3 s timeout, 1 min poll interval, fade time 5, and no fade time push at
      // startup.
      base.AddProperty("PropertyDriverOnOff", typeof(bool),
                      (ushort)CompPropAttribute.None, true);
      base.AddProperty("Server", typeof(string),
                       (ushort)CompPropAttribute.None, "");
      base.AddProperty("User", typeof(string),
                       (ushort)CompPropAttribute.None, "");
      base.AddProperty("Password", typeof(string),
                       (ushort)CompPropAttribute.None, "");
      base.AddProperty("Timeout", typeof(int),
                       (ushort)CompPropAttribute.None, 3);
      base.AddProperty("DaliStateUpdateInterval", typeof(int),
                       (ushort)CompPropAttribute.None, 1);
      base.AddProperty("DefaultFadeTime", typeof(int),
                       (ushort)CompPropAttribute.None, 5);
      base.AddProperty("SendFadeTimeAtStartup", typeof(bool),
                       (ushort)CompPropAttribute.None, false);
      

      // GetStatusAllZones is input only; any write, whatever its value, makes
      // SPHandler_GetAllZoneStates request the full status from the controller.
      _spInAllZonesState = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "GetStatusAllZones",
                                                                             new Type[] { typeof(bool) },
                                                            new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_GetAllZoneStates),
                                                                             null, true);

      // Handlers are attached here, so a DriverOnOff write can start or stop the connection at any
      // time after static initialisation.
      _spInOutDriverOnOff = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "DriverOnOff", typeof(bool), new Type[] { typeof(bool) },
                                                 new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DriverOnOff), null, true);
      // The four fixed outputs below have no input handler; the component only sends values on
      // them.
      _spOutConnectionState = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "ConnectionState", typeof(bool), null, true);
      _spOutSendResponses = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "SendResults", typeof(string), null, true);
      _spOutStatusUpdates = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "StatusEvents", typeof(string), null, true);
      _spOutDebug = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "Debug", typeof(string), null, true);

      // Names embed i + 1, so lines show as 1 to 4 while the arrays use 0 to 3; e.g. i = 0 gives
      // "Dali#<DaliLine> 1#<DaliLineTestTrigger>", a layout that SPHandler_DaliTestTrigger splits
      // and GetAdditionalInfo translates.
      for (int i = 0; i < MaxNumberOfDaliLines; i++)
      {
        // The trigger input accepts a 2-octet unsigned value whose low 6 bits and bit 7 select the
        // device to report on.
        _spOutDaliLineTrigger[i] = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), 
                                                "Dali#<DaliLine> " + (i+1) + "#<DaliLineTestTrigger>",
                                                new Type[] { typeof(DataPoint2OctetUnsignedValue) },
                                                new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DaliTestTrigger),
                                                null, true);

        // The result output is the 4-octet value assembled bit by bit in
        // SPHandler_DaliTestTrigger.
        _spOutDaliLineResult[i] = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                                                "Dali#<DaliLine> " + (i + 1) + "#<DaliLineTestResult>",
                                                typeof(DataPoint4OctetUnsignedValue), null, true);

        _spOutDaliLineOk[i] = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                                                "Dali#<DaliLine> " + (i + 1) + "#<DaliLineOK>",
                                                typeof(bool), null, true);

        _spOutDaliLineUnknown[i] = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                                                "Dali#<DaliLine> " + (i + 1) + "#<DaliLineUnknown>",
                                                typeof(bool), null, true);

        _spOutDaliLineFailure[i] = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                                                "Dali#<DaliLine> " + (i + 1) + "#<DaliLineFailure>",
                                                typeof(bool), null, true);
      }



      // Each list receives its own RapixServerData built from the current server, user and
      // decrypted password; TriggerServer, TriggerUser and TriggerPassword later update all three
      // in step.
      this.PropertyChannels.ServerData = 
        new RapixServerData(this.PropertyServer, this.PropertyUser, this.PropertyPassword);

      this.PropertyFlags.ServerData = 
        new RapixServerData(this.PropertyServer, this.PropertyUser, this.PropertyPassword);

      this.PropertyOperatingProperties.ServerData =
        new RapixServerData(this.PropertyServer, this.PropertyUser, this.PropertyPassword);
    }

    /// <summary>
    /// The base class gets the first chance; only when it returns false is the name dispatched to
    /// the component's own Trigger methods, and a name not listed here leaves false.
    /// </summary>
    public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
    {
      bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
      if ( ret == false )
      {
        if (sInternalPropertyName == "Channels")
        {
          ret = TriggerZones(value, ref errorMessage);
        }
        else if (sInternalPropertyName == "Properties")
        {
          ret = TriggerProperties(value, ref errorMessage);
        }
        else if (sInternalPropertyName == "Flags")
        {
          ret = TriggerFlags(value, ref errorMessage);
        }
        else if (sInternalPropertyName == "PropertyDriverOnOff")
        {
          ret = TriggerDriverOnOff(value, ref errorMessage);
        }
        else if (sInternalPropertyName == "Server")
        {
          ret = TriggerServer(value, ref errorMessage);
        }
        else if (sInternalPropertyName == "User")
        {
          ret = TriggerUser(value, ref errorMessage);
        }
        else if (sInternalPropertyName == "DaliStateUpdateInterval")
        {
          ret = TriggerDaliUpdateInterval(value, ref errorMessage);
        }
        else if (sInternalPropertyName == "Password")
        {
          ret = TriggerPassword(value, ref errorMessage);
        }
        else if (sInternalPropertyName == "Timeout")
        {
          ret = TriggerTimeout(value, ref errorMessage);
        }
        else if (sInternalPropertyName == "DefaultFadeTime")
        {
          ret = TriggerDefaultFadeTime(value, ref errorMessage);
        }
        else if (sInternalPropertyName == "SendFadeTimeAtStartup")
        {
          ret = TriggerSendFadeTimeAtStartup(value, ref errorMessage);
        }
      }
      return ret;
    }

    /// <summary>
    /// Order matters here: ServerData is rebuilt, FillChannelMap fills the lookups,
    /// RuntimeValue_Load restores fade times, and only then are defaults added, so a stored fade
    /// time is never overwritten by the default.
    /// </summary>
    public override void AfterLoad()
    {
      base.AfterLoad();

      
      //Connect shared properties to runtime-datapoint-list
      foreach(RapixChannel channel in this.PropertyChannels.Values)
      {
        // A channel is linked only when a shared property's internal name equals the channel name;
        // channels without a match keep whatever SPID they had.
        SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(channel.Name);

        if ( sp != null)
        {
          channel.SPID = sp.SPID;
        }
      }

      // The runtime switch starts from the persisted setting;
      // SendValuesAfterAllComponentsAreTurnedOn then uses it to decide whether to connect.
      _driverEnabled = this.PropertyEnableDriver;
      
      this.PropertyChannels.ServerData =
        new RapixServerData(this.PropertyServer, this.PropertyUser, this.PropertyPassword);

      this.PropertyFlags.ServerData =
        new RapixServerData(this.PropertyServer, this.PropertyUser, this.PropertyPassword);

      this.PropertyOperatingProperties.ServerData =
        new RapixServerData(this.PropertyServer, this.PropertyUser, this.PropertyPassword);


      // FillChannelMap must run before any handler or controller event can look up a channel.
      FillChannelMap();

      // Stored fade times replace the map only when a stored list exists; otherwise the map stays
      // as it is.
      RuntimeValue_Load();

      // Every channel, scenes included, gets an entry keyed by RapixNumber; e.g. stored {3: 10},
      // channels 3 and 7 and default 5 give {3: 10, 7: 5}.
      foreach (RapixChannel channel in this.PropertyChannels.Values)
      {
        if (!_FadeTime.ContainsKey(channel.RapixNumber))
        {
          _FadeTime.Add(channel.RapixNumber, (ushort)this.PropertyDefaultFadeTime);
        }
      }
    }
    
    /// <summary>
    /// Connecting and logging in run on a background task, so this framework callback returns
    /// without waiting for the controller.
    /// </summary>
    public override void SendValuesAfterAllComponentsAreTurnedOn()
    {
      base.SendValuesAfterAllComponentsAreTurnedOn();

      if (_driverEnabled == true)
      {
        // The fade times go out once the background init has logged in.
        Task.Factory.StartNew(() => InitRapix()).ContinueWith(t => { if (t.Result) SendFadeTimesAtStartup(); });
      }

      // The runtime switch is sent at once, before the background init has finished.
      _spInOutDriverOnOff.SendValue(_driverEnabled);
    }

    /// <summary>
    /// Sends each channel's stored fade time with Zone_SetFadeTime and logs each request and
    /// response with its channel; a failed send does not stop the loop, and nothing is sent when
    /// the option is off or no wrapper exists.
    /// </summary>
    private void SendFadeTimesAtStartup()
    {
      if (this.PropertySendFadeTimeAtStartup && _rapix != null)
      {
        string sRaw_LastSend = "";
        string sRaw_LastResponse = "";

        foreach (RapixChannel channel in this.PropertyChannels.Values)
        {
          // Channels without an entry are skipped; after AfterLoad every channel has one.
          if (_FadeTime.ContainsKey(channel.RapixNumber))
          {
            string errorMessage = "";
            _rapix.Zone_SetFadeTime(out sRaw_LastSend, out sRaw_LastResponse,
                                    channel.RapixNumber, _FadeTime[channel.RapixNumber], true, out errorMessage);

            PrintSendZoneResponse(sRaw_LastSend, sRaw_LastResponse, channel);
          }
        }
      }
    }

    /// <summary>
    /// For each DALI channel it creates 27 zone shared properties, and for each scene channel 6; it
    /// also creates one per operating property and one per flag. Every name comes from the same
    /// HelperFunctions builders and suffix strings that the event parser and handlers use to find
    /// them again, so a suffix changed here must change there too.
    /// </summary>
    public override void InitDynamicProperties()
    {
      base.InitDynamicProperties();

      foreach(RapixChannel channel in this.PropertyChannels.Values)
      {
        if (channel.RapixType == ChannelType.DALI)
        {
          // On/off accepts bool or a boolean data point and reports back as a boolean data point.
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneOnOff"),
                      typeof(DataPointBooleanValue),
                      new Type[]{ typeof(bool), typeof(DataPointBooleanValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneOnOffReceived), null);
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneLevel"),
                      typeof(DataPoint8BitUnsignedValue),
                      new Type[]{typeof(byte), typeof(DataPoint8BitUnsignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneLevelReceived), null);
          // Up/on and down/off pass null as output type: they are input only and take a step size.
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneUpOn"), null,
                      new Type[]{typeof(byte), typeof(DataPoint8BitUnsignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneUpOnReceived), null);
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneDownOff"), null,
                      new Type[]{typeof(byte), typeof(DataPoint8BitUnsignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneDownOffReceived), null);
          // The per-zone events output is output only and receives the raw JSON of each zone
          // message for that zone.
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), 
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneEvents"),
                      typeof(string), null); 
          // Fade time is input only; the accepted value is remembered in _FadeTime rather than
          // sent back.
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneFadeTime"),
                      null,
                      new Type[]{typeof(byte), typeof(DataPoint8BitUnsignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneFadeTimeReceived), null);
           // Level direct and target level direct both report back the current or target level
           // parsed from status replies.
           SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneLevelDirect"),
                      typeof(DataPoint8BitUnsignedValue),
                      new Type[]{typeof(byte), typeof(DataPoint8BitUnsignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneLevelDirectReceived), null);
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneTargetLevelDirect"),
                      typeof(DataPoint8BitUnsignedValue),
                      new Type[]{typeof(byte), typeof(DataPoint8BitUnsignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneTargetLevelDirectReceived), null);
          // The error bitmask output and the eight flag outputs after it are filled together from
          // the error field of zone status replies.
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError"),
                      typeof(DataPoint4OctetUnsignedValue), null);
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError_OK"),
                      typeof(bool), null);
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError_DaliLineFailure"),
                      typeof(bool), null);
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError_DeviceFailure"),
                      typeof(bool), null);
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError_DeviceMissing"),
                      typeof(bool), null);
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError_EMFailure"),
                      typeof(bool), null);
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError_LampFailure"),
                      typeof(bool), null);
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError_LevelUnknown"),
                      typeof(bool), null);
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError_ZoneControlerFailure"),
                      typeof(bool), null);
          // Farbtemperatur in Mired
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorCt"),
                      typeof(DataPoint2OctetUnsignedValue),
                      new Type[]{typeof(UInt16), typeof(DataPoint2OctetUnsignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorCt), null);
          // xy-Farbwert, x
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorXy_X"),
                      typeof(DataPoint2OctetUnsignedValue),
                      new Type[]{typeof(UInt16), typeof(DataPoint2OctetUnsignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorXy_X), null);
          // xy-Farbwert, y
           SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorXy_Y"),
                      typeof(DataPoint2OctetUnsignedValue),
                      new Type[]{typeof(UInt16), typeof(DataPoint2OctetUnsignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorXy_Y), null);
           // Each RGBWAF channel input takes one byte; a value of 255 is moved to 254 by its
           // handler.
           SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_R"),
                      typeof(DataPoint8BitUnsignedValue),
                      new Type[]{typeof(byte), typeof(DataPoint8BitUnsignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorRgbwaf_R), null);
           SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_G"),
                      typeof(DataPoint8BitUnsignedValue),
                      new Type[]{typeof(byte), typeof(DataPoint8BitUnsignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorRgbwaf_G), null);
           SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_B"),
                      typeof(DataPoint8BitUnsignedValue),
                      new Type[]{typeof(byte), typeof(DataPoint8BitUnsignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorRgbwaf_B), null);
           SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_W"),
                      typeof(DataPoint8BitUnsignedValue),
                      new Type[]{typeof(byte), typeof(DataPoint8BitUnsignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorRgbwaf_W), null);
           SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_A"),
                      typeof(DataPoint8BitUnsignedValue),
                      new Type[]{typeof(byte), typeof(DataPoint8BitUnsignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorRgbwaf_A), null);
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_F"),
                      typeof(DataPoint8BitUnsignedValue),
                      new Type[]{typeof(byte), typeof(DataPoint8BitUnsignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorRgbwaf_F), null);
          // The RGBW input takes a byte array data point and is acted on only when it holds
          // exactly 4 bytes.
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBW"),
                      typeof(DataPointByteArrayValue),
                      new Type[]{typeof(DataPointByteArrayValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorRgbw), null);
        }
        else if (channel.RapixType == ChannelType.Scene)
        {
          // Scene events output only, receiving the raw JSON of each scene reply for that scene.
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), 
                      HelperFunctions.GetSpNameFromSceneChannelName(channel, "SpNameSuffixSceneEvents"),
                      typeof(string), null); 
          // Set and Off act only on true; their outputs are driven from the level field of scene
          // replies.
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), 
                      HelperFunctions.GetSpNameFromSceneChannelName(channel, "SpNameSuffixSceneSet"),
                      typeof(DataPointBooleanValue),
                      new Type[]{typeof(bool), typeof(DataPointBooleanValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_SceneSet), null);
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromSceneChannelName(channel, "SpNameSuffixSceneOff"),
                      typeof(DataPointBooleanValue),
                      new Type[]{typeof(bool), typeof(DataPointBooleanValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_SceneOff), null);
           // Nudge is input only and takes a signed 2-octet value passed on as an int.
           SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromSceneChannelName(channel, "SpNameSuffixSceneNudge"),
                      null,
                      new Type[]{typeof(DataPoint2OctetSignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_SceneNudge), null);
          // Offset both accepts a signed value and reports the attributes field of scene replies,
          // cast to short.
          SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromSceneChannelName(channel, "SpNameSuffixSceneOffset"),
                      typeof(DataPoint2OctetSignedValue),
                      new Type[]{typeof(DataPoint2OctetSignedValue)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_SceneOffset), null);
          // Speichert die aktuellen Zonen-Level
           SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                      HelperFunctions.GetSpNameFromSceneChannelName(channel, "SpNameSuffixSceneStore"),
                      null,
                      new Type[]{typeof(object)}, 
                      new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_SceneStore), null);
           
        }
      }

      // The name built here is the same string FillChannelMap uses as key in
      // _channelMapPropertySpNameToId, which is how SPHandler_PropertyValue finds the channel.
      foreach(RapixPropertyChannel channel in this.PropertyOperatingProperties.Values)
      {
        SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                    HelperFunctions.GetSpNameFromPropertyChannelName(channel), typeof(byte),
                    new Type[]{typeof(byte)},
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_PropertyValue), null);
      }

      // Flag names follow the same rule, keyed in _channelMapFlagSpNameToId.
      foreach(RapixFlagChannel channel in this.PropertyFlags.Values)
      {
        SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                    HelperFunctions.GetSpNameFromFlagChannelName(channel), typeof(bool),
                    new Type[]{typeof(bool)},
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_FlagState), null);
      }
    }

    /// <summary>
    /// Only re-reads the persisted switch; the connection itself starts later in
    /// SendValuesAfterAllComponentsAreTurnedOn.
    /// </summary>
    public override void TurnOn()
    {
      base.TurnOn();
      _driverEnabled = PropertyEnableDriver;
    }

    /// <summary>
    /// CleanUp runs on a task so base.TurnOff is not held up by closing the device; it may still be
    /// running when TurnOff returns.
    /// </summary>
    public override void TurnOff()
    {
      Task.Factory.StartNew(() => CleanUp());
      base.TurnOff();
    }

    public override void SimulationOff()
    {
      Task.Factory.StartNew(() => CleanUp());
      base.SimulationOff();
    }

    /// <summary>
    /// The synchronous CleanUp stops the timers and closes the device before base.Dispose runs.
    /// </summary>
    public override void Dispose()
    {
      CleanUp();
      Task.Factory.StartNew(() => CleanUp());
      base.Dispose();
    }

    /// <summary>
    /// Sets _stopRequested before stopping anything so a connection check already running does not
    /// restart its timer, then stops both timers and closes the device; exceptions are only traced,
    /// and the elapsed milliseconds come from the TickCount difference.
    /// </summary>
    private void CleanUp()
    {
      SimpleTrace.Info("Component CleanUp started: " + this.Name);

      int t1 = Environment.TickCount;

      try
      {
        _stopRequested = true;
        StopConnectioncheckTimer();
        StopDaliUpdateTimer();
        CloseRapix();
      }
      catch (Exception ex)
      {
        SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + ex.Message);
      }

      SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", this.Name, Environment.TickCount - t1));
    }

    /// <summary>
    /// Any existing timer is stopped first, so at most one connection check timer is active; the
    /// 10000 ms interval also fixes the 5 s and 15 s thresholds used in the elapsed handler.
    /// </summary>
    private void StartConnectionCheckTimer()
    { 
      if (_connectionCheckTimer != null)
      {
        StopConnectioncheckTimer();
      }

      _connectionCheckTimer = new Timer(10000);
      _connectionCheckTimer.Elapsed += new ElapsedEventHandler(_ConnectionCheckTimer_Elapsed);
      _connectionCheckTimer.Start();
    }

    /// <summary>
    /// Removing a newly created delegate works because delegate equality compares target and
    /// method, so it detaches the handler added in StartConnectionCheckTimer.
    /// </summary>
    private void StopConnectioncheckTimer()
    { 
      if(_connectionCheckTimer != null)
      {
        _connectionCheckTimer.Elapsed -= new ElapsedEventHandler(_ConnectionCheckTimer_Elapsed);
        _connectionCheckTimer.Stop();
        _connectionCheckTimer = null;
      }
    }

    /// <summary>
    /// Replaces any existing poll timer, so a changed interval takes effect on the next InitRapix.
    /// </summary>
    private void StartDaliUpdateTimer()
    {
      if (_daliUpdateTimer != null)
      {
        StopDaliUpdateTimer();
      }

      // Example: an interval of 2 gives 2 * 1000 * 60 = 120000 ms; a value of 0 or less makes the
      // Timer constructor throw, and in InitRapix that exception is caught before OpenRapix is
      // reached.
      _daliUpdateTimer = new Timer(this.PropertyDaliUpdateInterval * 1000 * 60);
      _daliUpdateTimer.Elapsed += new ElapsedEventHandler(_daliUpdateTimer_Elapsed);
      _daliUpdateTimer.Start();
    }

    /// <summary>
    /// Same detach, stop and null sequence as for the connection check timer.
    /// </summary>
    private void StopDaliUpdateTimer()
    {
      if (_daliUpdateTimer != null)
      {
        _daliUpdateTimer.Elapsed -= new ElapsedEventHandler(_daliUpdateTimer_Elapsed);
        _daliUpdateTimer.Stop();
        _daliUpdateTimer = null;
      }
    }

    /// <summary>
    /// While the driver is off it returns before touching the timer, so the checks resume by
    /// themselves once the driver is enabled again.
    /// </summary>
    private void _ConnectionCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
    { 
      if(_driverEnabled == false)
      {
        return;
      }
      // The timer is stopped during the check so a slow reopen cannot overlap the next tick, and
      // it is restarted at the end.
      _connectionCheckTimer.Stop();
      string sRaw_LastSend = "";
      string clockTime = "";
      string errorMessage = null;
      TimeSpan timeFromLastResponse = DateTime.Now - _lastResponseFromRapix;
      // With the 10000 ms interval, lowLimit = 10000 / 1000 * 0.5 = 5 and hiLimit = 15: a gap over
      // 15 s reopens the device, a gap over 5 s sends a probe, and a shorter gap does nothing.
      int lowLimit = (int)(_connectionCheckTimer.Interval / 1000 * 0.5);
      int hiLimit = (int)(_connectionCheckTimer.Interval / 1000 * 1.5);

      if (timeFromLastResponse.TotalSeconds > hiLimit)
      {
        string msg1 = string.Format("ConnectionCheck - Failed (no message since {0}s) -> Try to reopen Rapix-Device", hiLimit);
        PrintMessageToDebugSp(msg1);
        OpenRapix();
      }
      else if (timeFromLastResponse.TotalSeconds > lowLimit)
      {
        // The returned clock time is discarded; the gap is reset only in
        // _Rapix_OnRapixMessageReceived, so this probe helps only if its reply reaches that event.
        _rapix.System_Get_Time(out sRaw_LastSend, out clockTime, false, out errorMessage);
      }

      // After CleanUp has set _stopRequested, the timer stays stopped here.
      if (!_stopRequested)
      {
        _connectionCheckTimer.Start();
      }
    }

    /// <summary>
    /// Requests the status of all operating properties and all flags (-1), then the DALI line
    /// status; the results are discarded here and the replies are handled as message events.
    /// </summary>
    private void _daliUpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
    { 
      string sRaw_Send;
      string sRaw_Response;
      string errorMessage;

      OperatingPropertyStatus operatingPropertyStatus;

      // Betriebsparameter
      _rapix.OperatingProperties_GetStatus(
            out sRaw_Send, out sRaw_Response, -1,
            out operatingPropertyStatus, false, out errorMessage);
      // FlagStatus is given a default value because it is passed as an out argument and is never
      // read afterwards.
      FlagStatus flagStatus = default(FlagStatus);
      // Flags
      _rapix.Flags_GetStatus(
            out sRaw_Send, out sRaw_Response, -1, -1, //-1 alle
            out flagStatus, false, out errorMessage);

      //Dali
      UpdateDaliStates();

    }
    
    
    /// <summary>
    /// Asks the controller for the status of every DALI line; the replies are handled in the Dali
    /// branch of _Rapix_OnRapixMessageReceived, which fills the line outputs and
    /// _daliLineDeviceErrors.
    /// </summary>
    private void UpdateDaliStates()
    {
      
      if (_driverEnabled && _rapix != null)
      {
        for (int i = 0; i < MaxNumberOfDaliLines; i++)
        {
          string raw_Send = null;
          string reply_Raw_Send = null;
          string reply_Raw_Response = null;
          // Line numbers go out one-based (1 to 4); the parser subtracts 1 again when the reply
          // comes back.
          _rapix.Dali_GetStatus(i + 1, out raw_Send, out reply_Raw_Send, out reply_Raw_Response);
        }
      }
    }

    public override bool ShowInDataPointListWindow()
    {
      return true;
    }

   /// <summary>
   /// Connection datapoint info is built entirely by RapixConnectionComponentInfoCreator from this
   /// component and the given list.
   /// </summary>
   public override Sydefen.Definitions.Info.ConnectionComponentInfo GetConnectionDatapoints(System.Lazy<Sydefen.Definitions.Info.SharedPropertyInfoList> lst)
    {
      return RapixConnectionComponentInfoCreator.Create(this, lst);
    }
    #endregion

    #region intern

    /// <summary>
    /// Runs on a background task: it resets the stop flag and the device error cache, starts both
    /// timers, opens the device and asks for DALI status, then returns _connected for the fade time
    /// continuation. Exceptions are only traced, and the timing log uses the TickCount difference.
    /// </summary>
    private bool InitRapix()
    {
      SimpleTrace.Info("Component Init started: " + this.Name);

      int t1 = Environment.TickCount;

      try
      {
        _stopRequested = false;
        // If either the runtime flag or the persisted property is set, the driver counts as
        // enabled from here on.
        _driverEnabled = _driverEnabled || PropertyEnableDriver;
        // Clearing the cache makes test triggers report unknown devices until fresh line status
        // replies arrive.
        _daliLineDeviceErrors.Clear();
        // The timers start before OpenRapix, so a failed open is retried by the connection check
        // once no message has arrived for more than 15 s.
        StartConnectionCheckTimer();
        StartDaliUpdateTimer();
        OpenRapix();
        UpdateDaliStates();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + ex.Message);
      }
      
      SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", this.Name, Environment.TickCount - t1));

      return _connected;
    }

    /// <summary>
    /// The read thread is stopped before Close. If either call throws, _rapix keeps the old
    /// instance until the next OpenRapix replaces it, and _connected is cleared in every case.
    /// </summary>
    private void CloseRapix()
    {
      if (_rapix != null)
      {
        try
        {
          _rapix.StopReadThread();
          _rapix.Close();
          _rapix = null;
        }
        catch (Exception)
        {
          // Exception an dieser stelle is wurst
        }
      }
      _connected = false;
    }

    /// <summary>
    /// Closes any previous wrapper, creates a new one with the timeout in ms, opens the server and
    /// logs in. On success it enables events, sets the level range, starts the read thread and
    /// requests the full status. ConnectionState is sent at the end except after the early returns
    /// or an exception, which the empty catch swallows.
    /// </summary>
    private void OpenRapix()
    {
      if (_driverEnabled == false)
      {
        return;
      }

      string sRaw_Send = null;
      string sRaw_Response = null;
      string errorMessage;
      bool ignoreResponse;
      string hiddenData = null;
      ZoneStatus zoneStatus;
      XieneStatus xieneStatus = default(XieneStatus);
      OperatingPropertyStatus operatingPropertyStatus;
      FlagStatus flagStatus = default(FlagStatus);

      try
      {
        CloseRapix();

        // The event subscription is made before Open and login, so any message the wrapper raises
        // after this point reaches the parser.
        _rapix = new RapixWrapper((int)PropertyTimeout * 1000, out ignoreResponse, out errorMessage);
        _rapix.OnRapixMessageReceived += new RapixEventDelegate(_Rapix_OnRapixMessageReceived);

        // A false value in ignoreResponse means the wrapper could not be created; the error is
        // published and the method returns without sending ConnectionState.
        if (ignoreResponse == false)
        {
          PrintMessageToDebugSp("Error creating Rapix-Device: " + errorMessage);
          SimpleTrace.Error("Error creating Rapix-Device: " + errorMessage);
          return;
        }

        if (_rapix.Open(this.PropertyServer))
        {

          // The login result alone decides _connected; hiddenData is logged under the request text
          // "hidden", so the raw login request in sRaw_Send is not published on SendResults.
          _connected = _rapix.System_Login(out sRaw_Send, out hiddenData, this.PropertyUser, this.PropertyPassword, true, out errorMessage);
          PrintSendZoneResponse("hidden",hiddenData, null);

          // The setup commands below run only after a successful login; each failure is reported
          // on Debug but does not stop the following steps.
          if (_connected)
          {
            PrintMessageToDebugSp("Device opened and login succeed: " + errorMessage);

            // Szenen-Events einstellen
            if (_rapix.Scene_SetEvents(out sRaw_Send, out sRaw_Response, true, true, out errorMessage) == false)
            {
              PrintMessageToDebugSp("Error set up controler scene-events: " + errorMessage);
            }
            PrintSendSceneResponse(sRaw_Send, sRaw_Response, null);

            // Zonen-Events aktivieren
            if (_rapix.Zone_SetEvents(out sRaw_Send, out sRaw_Response, true, true, out errorMessage) == false)
            {
              PrintMessageToDebugSp("Error set up zone controler zone-events: " + errorMessage);
            }
            PrintSendZoneResponse(sRaw_Send, sRaw_Response, null);

            // Erweiterter Status
            if (_rapix.Zone_SetExtendedZoneStatus(out sRaw_Send, out sRaw_Response, true, true, out errorMessage) == false)
            {
              PrintMessageToDebugSp("Error set up zone controler xtended status format: " + errorMessage);
            }
            PrintSendZoneResponse(sRaw_Send, sRaw_Response, null);

            // Flag-Events
            if (_rapix.Flags_SetEvents(out sRaw_Send, out sRaw_Response, true, true, out errorMessage) == false)
            {
              PrintMessageToDebugSp("Error set up zone controler flag-events.");
            }

            // Property-Events
            if (_rapix.Properties_SetEvents(out sRaw_Send, out sRaw_Response, true, true, out errorMessage) == false)
            {
              PrintMessageToDebugSp("Error set up zone controler property-events.");
            }

            // The 0 to 255 range matches the handlers, which clamp incoming levels to 255 before
            // casting to byte.
            if (_rapix.Zone_SetRange(out sRaw_Send, out sRaw_Response, 0, 255, 0 /* dimmrange=0...255 0->auto*/, true, out errorMessage) == false)
            {
              PrintMessageToDebugSp("Error set up range: " + errorMessage);
            }
            PrintSendZoneResponse(sRaw_Send, sRaw_Response, null);

            // Event setup happens before StartReadThread and the status requests come after it, so
            // the replies to those requests are read by the running thread.
            _rapix.StartReadThread();

            // Zonenstatus auslesen
            _rapix.Zone_GetStatus(out sRaw_Send, out sRaw_Response, -1 /*-1 entspricht allen Zonen  ID*/,out zoneStatus,false,out errorMessage);
            PrintSendZoneResponse(sRaw_Send, sRaw_Response, null);

            // Szenenstatus auslesen
            _rapix.Xiene_GetStatus(out sRaw_Send, out sRaw_Response, -1 /*-1 entspricht allen ID*/,out xieneStatus,false,out errorMessage);
          	PrintSendSceneResponse(sRaw_Send, sRaw_Response, null);

            // Status aller Operating Properties
          	_rapix.OperatingProperties_GetStatus(out sRaw_Send, out sRaw_Response, -1 /*-1 entspricht allen parameter*/,out operatingPropertyStatus, false, out errorMessage);

						_rapix.Flags_GetStatus(out sRaw_Send, out sRaw_Response, -1 /*-1 entspricht allen gruppen*/, -1 /*-1 entspricht allen flags*/, out flagStatus, false, out errorMessage);

						//do not process results.... replies are processed in eventlistener...
          }
          else
          {
            PrintMessageToDebugSp("Error log into RAPIX device.");
          }

        }
        else
        {
          PrintMessageToDebugSp("Error open RAPIX device.");
        }

        // Published once per attempt with the final login state, false for open or login failures.
        _spOutConnectionState.SendValue(_connected);

      
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Prefixes the message with the long date and long time of the current culture before sending
    /// it on Debug.
    /// </summary>
    private void PrintMessageToDebugSp(string message)
    {
      _spOutDebug.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + ": " + message);
    }

    /// <summary>
    /// Builds a text like "&lt;date&gt; &lt;time&gt; (ZoneId = 12; ZoneName = Hall)", then a new
    /// line with "Request: ..." and another with "Response: ..."; the bracket is left out when
    /// channel is null, and nothing is sent while the output is null.
    /// </summary>
    private void PrintSendZoneResponse(string request, string response,RapixChannel channel)
    {
      string data = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString();

      if (channel != null)
      {
        data = data + " (ZoneId = " + channel.RapixNumber.ToString() + "; ZoneName = " + channel.RapixName + ")";
      }


      data = data + System.Environment.NewLine + "Request: " + request + System.Environment.NewLine + "Response: " + response;



      if (_spOutSendResponses != null)
      {
        _spOutSendResponses.SendValue(data);
      }
    }

    /// <summary>
    /// Same layout as PrintSendZoneResponse but labelled XieneId and XieneName, for scene commands.
    /// </summary>
    private void PrintSendSceneResponse(string request, string response, RapixChannel channel)
    {
      string data = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString();

      if (channel != null)
      {
        data = data + " (XieneId = " + channel.RapixNumber.ToString() + "; XieneName = " + channel.RapixName + ")";
      }

      data = data + System.Environment.NewLine + "Request: " + request + System.Environment.NewLine + "Response: " + response;

      if (_spOutSendResponses != null)
      {
        _spOutSendResponses.SendValue(data);
      }
    }

    /// <summary>
    /// Called for each message from the controller. Every message refreshes _lastResponseFromRapix
    /// and is echoed to StatusEvents before it is dispatched on its category: zone, scene,
    /// operating property, flag and DALI replies update their shared properties. Messages of any
    /// other category only count as a sign of life.
    /// </summary>
    private void _Rapix_OnRapixMessageReceived(RapixEventReceivedEventArgs args)
    {
      _lastResponseFromRapix = DateTime.Now;

      _spOutStatusUpdates.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + ": " + args.JsonResponse);

      // Only on/off replies and status replies are parsed; other zone commands are just logged.
      if (args.parsedResponse.cat == StringEnum.GetStringValue(RapixCategories.Zone))
      {
        if ((args.parsedResponse.cmd == StringEnum.GetStringValue(RapixZoneCommandResponses.SwitchOnOffRep)) ||
          (args.parsedResponse.cmd == StringEnum.GetStringValue(RapixZoneCommandResponses.GetStatusRep)))
        {
          // At least four fields are needed: zone number, current level, complete level and on/off
          // status.
          if (args.parsedResponse.data.Count >= 4)
          {
            try
            {
              int zoneNumber = int.Parse(args.parsedResponse.data[0]);
              byte currentLevel = byte.Parse(args.parsedResponse.data[1]);
              byte completeLevel = byte.Parse(args.parsedResponse.data[2]);
              byte onOffStatus = byte.Parse(args.parsedResponse.data[3]);
              byte? targetLevel = null;
              uint? errorsBitMask = null;
              string colorAvg = "";
              string colorActual = "";

              // A 6-field reply carries the target level at index 4 and the error mask at 5; a
              // 10-field reply adds the average and actual colour at 5 and 6 and moves the mask to
              // 9. Other counts leave target, mask and colour unset.
              if (args.parsedResponse.data.Count == 6)
              {
                targetLevel = byte.Parse(args.parsedResponse.data[4]);
                errorsBitMask = uint.Parse(args.parsedResponse.data[5]);
              }
              else if  (args.parsedResponse.data.Count == 10)
              {
                targetLevel = byte.Parse(args.parsedResponse.data[4]);
                colorAvg = args.parsedResponse.data[5];
                colorActual = args.parsedResponse.data[6];
                errorsBitMask = uint.Parse(args.parsedResponse.data[9]);
              }
              
              // Replies for zone numbers not present in the map are parsed but then ignored.
              if (_channelMapZoneNumberToId.ContainsKey(zoneNumber))
              {
                RapixChannel channel = this.PropertyChannels[_channelMapZoneNumberToId[zoneNumber]];

                // Names are rebuilt with the same helper and suffixes as in InitDynamicProperties;
                // a lookup returns null for a shared property that does not exist.
                SharedProperty spEv = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneEvents"));
                if (spEv != null)
                {
                  spEv.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + ": " + args.JsonResponse);
                }

                SharedProperty spOnOff = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneOnOff"));
                SharedProperty spLevel = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneLevel"));
                SharedProperty spLevelDirect = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneLevelDirect"));
                SharedProperty spTargetLevelDirect = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneTargetLevelDirect"));
                
                SharedProperty spErrors   = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError"));
                SharedProperty spErOk     = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError_OK"));
                SharedProperty spErDaliLF = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError_DaliLineFailure"));
                SharedProperty spErDevF   = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError_DeviceFailure"));
                SharedProperty spErDevM   = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError_DeviceMissing"));
                SharedProperty spErEmF    = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError_EMFailure"));
                SharedProperty spErLampF  = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError_LampFailure"));
                SharedProperty spErLevelUk = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError_LevelUnknown"));
                SharedProperty spErCtr    = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneError_ZoneControlerFailure"));

                SharedProperty spColorCt = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorCt"));
                SharedProperty spColorXy_X = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorXy_X"));
                SharedProperty spColorXy_Y = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorXy_Y"));
                SharedProperty spColorRgbwaf_R = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_R"));
                SharedProperty spColorRgbwaf_G = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_G"));
                SharedProperty spColorRgbwaf_B = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_B"));
                SharedProperty spColorRgbwaf_W = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_W"));
                SharedProperty spColorRgbwaf_A = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_A"));
                SharedProperty spColorRgbwaf_F = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_F"));
                SharedProperty spColorRgbw = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBW"));
                //Error-details
                if (spErrors != null)
                {
                  // Without an error mask every error output, including OK, is set to null
                  // (undefined) instead of false.
                  if (errorsBitMask.HasValue == false)
                  {
                    spErrors.SendValue(null);
                    spErOk.SendValue(null);
                    spErDaliLF.SendValue(null);
                    spErDevF.SendValue(null);
                    spErDevM.SendValue(null);
                    spErEmF.SendValue(null);
                    spErLampF.SendValue(null);
                    spErLevelUk.SendValue(null);
                    spErCtr.SendValue(null);
                  }
                  else
                  {
                    // Bit values map as follows: 1 level unknown, 2 lamp failure, 4 device
                    // failure, 8 device missing, 16 DALI line failure, 32 zone controller failure,
                    // 64 EM failure; OK is true only for 0. E.g. mask 18 = 16 + 2 sets the DALI
                    // line failure and lamp failure outputs.
                    spErrors.SendValue(new DataPoint4OctetUnsignedValue(errorsBitMask.Value));
                    spErOk.SendValue(errorsBitMask == 0);
                    spErDaliLF.SendValue((errorsBitMask & 16) == 16);
                    spErDevF.SendValue((errorsBitMask & 4) == 4);
                    spErDevM.SendValue((errorsBitMask & 8) == 8);
                    spErEmF.SendValue((errorsBitMask & 64) == 64);
                    spErLampF.SendValue((errorsBitMask & 2) == 2);
                    spErLevelUk.SendValue((errorsBitMask & 1) == 1);
                    spErCtr.SendValue((errorsBitMask & 32) == 32);
                  }
                }

                //Classic on/off
                bool dispatchOnOff = errorsBitMask.HasValue && ((byte)errorsBitMask.Value & 1) == 1;

                // When the mask has bit value 1 (level unknown), on/off, level, level direct and
                // target level are all sent as null and the channel's stored level is cleared;
                // e.g. mask 3 takes this branch while mask 2 does not, and a reply without a mask
                // never does.
                if (dispatchOnOff == true)
                {
                  if (spOnOff != null)
                  {
                    spOnOff.SendValue(null);
                  }

                  if (spLevel != null)
                  {
                    spLevel.SendValue(null);
                    // The stored level is what the colour handlers pass with every colour command,
                    // so after this they send a null level.
                    channel.SetValue("SpNameSuffixZoneLevel", null);
                  }

                  if (spLevelDirect != null)
                  {
                    spLevelDirect.SendValue(null);
                  }

                  if (spTargetLevelDirect != null)
                  {
                    spTargetLevelDirect.SendValue(null);
                  }
                }
                else
                {
                  if (spOnOff != null)
                  {
                    // Any on/off status other than 0 counts as on.
                    if (onOffStatus == 0)
                      spOnOff.SendValue(new DataPointBooleanValue(false));
                    else
                      spOnOff.SendValue(new DataPointBooleanValue(true));
                  }

                  if (spLevel != null)
                  {
                    // The current level goes both to Level and to LevelDirect and is stored on the
                    // channel for later colour commands.
                    spLevel.SendValue(new DataPoint8BitUnsignedValue(currentLevel));
                    channel.SetValue("SpNameSuffixZoneLevel", currentLevel);
                  }

                  if (spLevelDirect != null)
                  {
                    spLevelDirect.SendValue(new DataPoint8BitUnsignedValue(currentLevel));
                  }

                  if (spTargetLevelDirect != null)
                  {
                    // Only 10-field and 6-field replies supply a target level; shorter ones send
                    // null here.
                    if (!targetLevel.HasValue)
                    {
                      spTargetLevelDirect.SendValue(null);
                    }
                    else
                    {
                      spTargetLevelDirect.SendValue(new DataPoint8BitUnsignedValue(targetLevel.Value));
                    }
                  }

                  // Colour is parsed only from 10-field replies and only in this branch, so a
                  // level-unknown reply leaves the colour outputs untouched.
                  if (!string.IsNullOrEmpty(colorAvg))
                  {
                    // A value of "0x00" followed by 14 hex digits leaves 14 digits, which become 7
                    // bytes; a bare "0x" prefix is removed the same way.
                    if (colorAvg.StartsWith("0x00"))
                    {
                      colorAvg = colorAvg.Replace("0x00", "");
                    }
                    else if(colorAvg.StartsWith("0x"))
                    {
                      colorAvg = colorAvg.Replace("0x", "");
                    }

                    // Each pair of hex digits becomes one byte; an odd number of digits makes
                    // Substring throw on the last pair, and the outer catch reports the whole
                    // message as failed.
                    byte[] tesBytes = Enumerable.Range(0, colorAvg.Length)
                          .Where(x => x % 2 == 0)
                          .Select(x => Convert.ToByte(colorAvg.Substring(x, 2), 16))
                          .ToArray();

                    // Only a 7-byte value is used; byte 0 selects the colour space and any other
                    // length is ignored.
                    if (tesBytes.Length == 7)
										{
                      byte cSpace = tesBytes[0];

                      //1 -> 2 byte values -> Mired-Farbtemperatur
                      if (cSpace == 1)
                      {
                        // Colour space 1 carries the mired temperature big-endian in bytes 5 and
                        // 6; e.g. 0x01 and 0xF4 give (1 << 8) + 244 = 500.
                        UInt16 miredDataPoint = (UInt16)((tesBytes[5] << 8) + tesBytes[6]);

                        if (spColorCt != null)
                        {
                          spColorCt.SendValue(miredDataPoint);
                        }
                      }
                      //3 -> R, G, B, W, A, F
                      else if(cSpace == 3)
                      {
                        // Colour space 3 carries the six channels R, G, B, W, A, F in bytes 1 to
                        // 6.
                        byte r = tesBytes[1];
                        byte g = tesBytes[2];
                        byte b = tesBytes[3];
                        byte w = tesBytes[4];
                        byte a = tesBytes[5];
                        byte f = tesBytes[6];
                        
                        if(spColorRgbwaf_R != null)
                        {
                          // 255 is read as "no value" and sent as null; the input handlers move
                          // user values of 255 to 254 and fill the channels they do not set with
                          // 255, which matches this reading.
                          spColorRgbwaf_R.SendValue((r == 255) ? null : (object)r);
                        }
                        if (spColorRgbwaf_G != null)
                        {
                          spColorRgbwaf_G.SendValue((g == 255) ? null : (object)g);
                        }
                        if (spColorRgbwaf_B != null)
                        {
                          spColorRgbwaf_B.SendValue((b == 255) ? null : (object)b);
                        }
                        if (spColorRgbwaf_W != null)
                        {
                          spColorRgbwaf_W.SendValue((w == 255) ? null : (object)w);
                        }
                        if (spColorRgbwaf_A != null)
                        {
                          spColorRgbwaf_A.SendValue((a == 255) ? null : (object)a);
                        }
                        if (spColorRgbwaf_F != null)
                        {
                          spColorRgbwaf_F.SendValue((f == 255) ? null : (object)f);
                        }

                        // Each component becomes two lowercase hex digits separated by spaces,
                        // e.g. r = 255, g = 16, b = 0, w = 8 give "ff 10 00 08", which is parsed
                        // into the byte array data point; here 255 is kept rather than turned into
                        // null.
                        string yoyoSiah = r.ToString("x2") + " " + g.ToString("x2") + " " + b.ToString("x2") + " " + w.ToString("x2");

                        DataPointByteArrayValue dp = new DataPointByteArrayValue();
                        dp.Parse(yoyoSiah);

                        if (spColorRgbw != null)
                        {
                          spColorRgbw.SendValue(dp);
                        }
                      }
                      //4 -> xy Farbwert   
                      else if (cSpace == 4)
                      {
                        // Colour space 4 carries x big-endian in bytes 3 and 4 and y in bytes 5
                        // and 6.
                        UInt16 x = (UInt16)((tesBytes[3] << 8) + tesBytes[4]);
                        UInt16 y = (UInt16)((tesBytes[5] << 8) + tesBytes[6]);

                        if (spColorXy_X != null)
                        {
                          spColorXy_X.SendValue(x);
                        }
                        if (spColorXy_Y != null)
                        {
                          spColorXy_Y.SendValue(y);
                        }
                        
                      }
										}
                  }
                  
                }
                
              }
              
            }
            catch(Exception)
            {
              // Exception bei zone reply
              PrintMessageToDebugSp("Error processing Zone message from the RAPIX controler.");
            }
            
          }
        }
      }
      else if (args.parsedResponse.cat == StringEnum.GetStringValue(RapixCategories.XieneSceneSettings))
      {
        // Only SetOperateRep replies are parsed: field 0 is the scene number, field 1 the level
        // and field 2 the attributes. A reply with fewer than three fields throws on the index and
        // ends in the catch below with a debug message.
        if (args.parsedResponse.cmd == StringEnum.GetStringValue(RapixXieneCommandResponses.SetOperateRep))
        {
          if (args.parsedResponse.data.Count >= 1)
          {
            try
            {
              int xieneNumber = int.Parse(args.parsedResponse.data[0]);
              int level = int.Parse(args.parsedResponse.data[1]);
              int attribues = int.Parse(args.parsedResponse.data[2]);

              // Scene numbers that are not present in the map are ignored.
              if (_channelMapSceneNumberToId.ContainsKey(xieneNumber))
              {
                RapixChannel channel = this.PropertyChannels[_channelMapSceneNumberToId[xieneNumber]];

                SharedProperty spEv = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSceneChannelName(channel, "SpNameSuffixSceneEvents"));
                if (spEv != null)
                {
                  spEv.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + ": " + args.JsonResponse);
                }

                SharedProperty spSet = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSceneChannelName(channel, "SpNameSuffixSceneSet"));
                SharedProperty spOff = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSceneChannelName(channel, "SpNameSuffixSceneOff"));
                SharedProperty spOffset = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSceneChannelName(channel, "SpNameSuffixSceneOffset"));

                // A level of 1 gives Set true and Off false, a level of 0 gives the reverse, and
                // any other level leaves both outputs unchanged.
                if (spSet != null)
                {
                  if (level == 1)
                  {
                    spSet.SendValue(new DataPointBooleanValue(true));
                  }
                  else if (level == 0)
                  {
                    spSet.SendValue(new DataPointBooleanValue(false));
                  }
                }
                if (spOff != null)
                {
                  if (level == 0)
                  {
                    spOff.SendValue(new DataPointBooleanValue(true));
                  }
                  else if (level == 1)
                  {
                    spOff.SendValue(new DataPointBooleanValue(false));
                  }
                }
                if (spOffset != null)
                {
                  // The cast to short keeps the low 16 bits, so attributes 65535 would be reported
                  // as -1.
                  spOffset.SendValue(new DataPoint2OctetSignedValue((short)attribues));
                }
              }
            }
            catch (Exception)
            {
              PrintMessageToDebugSp("Error processing Scene message from the RAPIX controler.");
            }
          }
        }
      }
      else if (args.parsedResponse.cat == StringEnum.GetStringValue(RapixCategories.OperatingProperties))
      {
        // The data is read as (property ID, value) pairs and Count / 2 pairs are processed, so a
        // trailing odd field is skipped; each pair has its own try, so one bad value does not stop
        // the rest.
        if (args.parsedResponse.cmd == StringEnum.GetStringValue(RapixXiOperatingPropertiesCommandResponses.GetPropStatusRep))
        {
          if (args.parsedResponse.data == null) return;
          for (int idx = 0; idx < args.parsedResponse.data.Count / 2; idx++)
          {
            try
            {
              string val1 = args.parsedResponse.data[idx * 2];
              string val2 = args.parsedResponse.data[idx * 2 + 1];
              object status = null;
              int propId = -1;

              // A non-numeric ID skips the pair silently; an empty value sends null, and a value
              // over 255 makes byte.Parse throw for that pair. E.g. ["3", "120", "5", ""] sends
              // 120 to property 3 and null to property 5.
              if (int.TryParse(val1, out propId))
              {
                if (!string.IsNullOrEmpty(val2))
                {
                  byte statusByte = byte.Parse(val2);
                  status = statusByte;
                }

                // The channel must exist both in the number map and in the current list, because
                // the list can change between FillChannelMap runs.
                if (_channelMapPropertyNumberToId.ContainsKey(propId) &&
                  this.PropertyOperatingProperties.Contains(_channelMapPropertyNumberToId[propId]) == true)
                {
                  RapixPropertyChannel channel = this.PropertyOperatingProperties[_channelMapPropertyNumberToId[propId]];

                  SharedProperty spEv = this.SharedProperties.GetSharedPropertyByInternalName(
                    HelperFunctions.GetSpNameFromPropertyChannelName(channel));

                  if (spEv != null)
                  {
                    spEv.SendValue(status);
                  }
                }
              }
            }
            catch (Exception)
            {
              PrintMessageToDebugSp("Error processing Prop message from the RAPIX controler.");
            }
          }
          // The return ends the handler once the pairs are done.
          return;
        }
      }
      else if (args.parsedResponse.cat == StringEnum.GetStringValue(RapixCategories.Flags))
      {
        if (args.parsedResponse.cmd == StringEnum.GetStringValue(RapixXiFlasgsCommandResponses.GetFlagsStatusRep))
        {
          if (args.parsedResponse.data == null) return;
          // The data is read as (group, flag, state) triples, Count / 3 of them; a state of "1" is
          // true and anything else false, e.g. ["2", "7", "1"] sets group 2 flag 7 to true.
          for (int idx = 0; idx < args.parsedResponse.data.Count / 3; idx++)
          {
            try
            {
              int val1 = int.Parse(args.parsedResponse.data[idx * 3]);
              int val2 = int.Parse(args.parsedResponse.data[idx * 3 + 1]);
              bool state = args.parsedResponse.data[idx * 3 + 2] == "1" ? true : false;

              // Both levels of the lookup must match; unknown groups or flags are ignored.
              if (_channelMapFlagNumberToId.ContainsKey(val1) && _channelMapFlagNumberToId[val1].ContainsKey(val2))
              {
                RapixFlagChannel channel = this.PropertyFlags[_channelMapFlagNumberToId[val1][val2]];

                SharedProperty spEv = this.SharedProperties.GetSharedPropertyByInternalName(
                  HelperFunctions.GetSpNameFromFlagChannelName(channel));

                if (spEv != null)
                {
                  spEv.SendValue(state);
                }
              }
            }
            catch (Exception)
            {
              PrintMessageToDebugSp("Error processing Flags message from the RAPIX controler.");
            }
          }
          return;

        }
      }
      else if (args.parsedResponse.cat == StringEnum.GetStringValue(RapixCategories.Dali))
      {
        try
        {
          // Field 0 is the one-based line and field 1 the line status; a TryParse failure leaves
          // 0, which becomes -1 after the subtraction and is then ignored by the range check.
          if (args.parsedResponse.cmd == StringEnum.GetStringValue(RapixDaliCommandResponses.Line_GetStatusRep))
          {
            int dfbLine = -1;
            int status = -1;
            int.TryParse(args.parsedResponse.data[0], out dfbLine);
            int.TryParse(args.parsedResponse.data[1], out status);

            dfbLine = dfbLine - 1;

            if (dfbLine >= 0 && dfbLine < MaxNumberOfDaliLines)
            {
              // Status 0 means OK, bit value 1 unknown and bit value 16 failure; e.g. status 17
              // sets both unknown and failure while OK is false.
              _spOutDaliLineOk[dfbLine].SendValue(status == 0);
              _spOutDaliLineUnknown[dfbLine].SendValue((status & 1) == 1);
              _spOutDaliLineFailure[dfbLine].SendValue((status & 16) == 16);

              if (_daliLineDeviceErrors.ContainsKey(dfbLine) == false)
              {
                _daliLineDeviceErrors.Add(dfbLine, new Dictionary<int, int>());
              }

              // Up to 64 device triples follow from index 2, so device i reads indexes 2 + 3i to 4
              // + 3i; e.g. device 5 reads 17, 18 and 19. A short reply makes each missing device
              // throw separately, with one debug message per device.
              for (int i = 0; i < 64; i++)
              {
                try
                {
                  string s1 = args.parsedResponse.data[2 + (i * 3)];
                  string s2 = args.parsedResponse.data[2 + (i * 3) + 1];
                  string s3 = args.parsedResponse.data[2 + (i * 3) + 2];
                  // An empty field becomes -1; only the third value is kept, and it is read later
                  // by the test trigger.
                  int value1 = string.IsNullOrEmpty(s1) ? -1 : int.Parse(s1);
                  int value2 = string.IsNullOrEmpty(s2) ? -1 : int.Parse(s2);
                  int value3 = string.IsNullOrEmpty(s3) ? -1 : int.Parse(s3);

                  // The stored entry is created or overwritten, so the cache always reflects the
                  // latest reply for each device present.
                  if (_daliLineDeviceErrors[dfbLine].ContainsKey(i) == false)
                  {
                    _daliLineDeviceErrors[dfbLine].Add(i, value3);
                  }
                  else
                  {
                    _daliLineDeviceErrors[dfbLine][i] = value3;
                  }
                }
                catch (Exception)
                {
                  PrintMessageToDebugSp("Error processing Dali message from the RAPIX controler.");
                }
              }
            }
          }
        }
        catch (Exception)
        {
          PrintMessageToDebugSp("Error processing Dali message from the RAPIX controler.");
        }
      }
    }

    /// <summary>
    /// Keeps everything up to and including the last '#' and appends the localised resource text.
    /// E.g. "Dali#&lt;DaliLine&gt; 2#&lt;DaliLineOK&gt;" becomes "Dali#&lt;DaliLine&gt; 2#" plus
    /// the text for "Rapix.DaliLineOK"; a name without '#' makes Substring throw, and the exception
    /// is traced with the original name returned.
    /// </summary>
    private static string TranslateDynSpName(string spName, string resKey)
    {
      try
      {
        //Get Suffix for reace like Zone#Device#xx#...
        int pos = spName.LastIndexOf("#", StringComparison.Ordinal);
        string ret = spName.Substring(0, pos) + "#";
        ret += PDRes.GetString(resKey);

        return ret;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        return spName;
      }
    }
    
    /// <summary>
    /// For a known dynamic suffix it sets a localised display name, replaces the &lt;DaliLine&gt;
    /// token in any name that contains it, and copies a non-empty result onto the shared property
    /// itself. Names matching no suffix keep the DisplayName they came with.
    /// </summary>
    public override void GetAdditionalInfo(string spName, Sydefen.Definitions.Info.SharedPropertyInfo spinf)
    {
      if (string.IsNullOrEmpty(spName) || (spinf == null))
      {
        return;
      }

      // The lookup is done first so the translated name can be written back at the end; it may be
      // null for names this component does not own.
      SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);

      if (spName.EndsWith("SpNameSuffixZoneUpOn"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneUpOn");
      }
      else if (spName.EndsWith("SpNameSuffixZoneDownOff"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneDownOff");
      }
      else if (spName.EndsWith("SpNameSuffixZoneEvents"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneEvents");
      }
      else if (spName.EndsWith("SpNameSuffixZoneLevel"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneLevel");
      }
      else if (spName.EndsWith("SpNameSuffixZoneOnOff"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneOnOff");
      }
      else if (spName.EndsWith("SpNameSuffixZoneFadeTime"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneFadeTime");
      }
      else if (spName.EndsWith("SpNameSuffixZoneLevelDirect"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneLevelDirect");
      }
      else if (spName.EndsWith("SpNameSuffixZoneTargetLevelDirect"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneTargetLevelDirect");
      }
      else if (spName.EndsWith("SpNameSuffixZoneError"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneError");
      }
      else if (spName.EndsWith("SpNameSuffixZoneError_DaliLineFailure"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneError_DaliLineFailure");
      }
      else if (spName.EndsWith("SpNameSuffixZoneError_DeviceFailure"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneError_DeviceFailure");
      }
      else if (spName.EndsWith("SpNameSuffixZoneError_DeviceMissing"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneError_DeviceMissing");
      }
      else if (spName.EndsWith("SpNameSuffixZoneError_EMFailure"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneError_EMFailure");
      }
      else if (spName.EndsWith("SpNameSuffixZoneError_LampFailure"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneError_LampFailure");
      }
      else if (spName.EndsWith("SpNameSuffixZoneError_LevelUnknown"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneError_LevelUnknown");
      }
      else if (spName.EndsWith("SpNameSuffixZoneError_OK"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneError_OK");
      }
      else if (spName.EndsWith("SpNameSuffixZoneError_ZoneControlerFailure"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneError_ZoneControlerFailure");
      }
      else if (spName.EndsWith("SpNameSuffixZoneColorCt"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneColorCt");
      }
      else if (spName.EndsWith("SpNameSuffixZoneColorXy_X"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneColorXy_X");
      }
      else if (spName.EndsWith("SpNameSuffixZoneColorXy_Y"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneColorXy_Y");
      }
      else if (spName.EndsWith("SpNameSuffixZoneColorRGBWAF_R"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneColorRGBWAF_R");
      }
      else if (spName.EndsWith("SpNameSuffixZoneColorRGBWAF_G"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneColorRGBWAF_G");
      }
      else if (spName.EndsWith("SpNameSuffixZoneColorRGBWAF_B"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneColorRGBWAF_B");
      }
      else if (spName.EndsWith("SpNameSuffixZoneColorRGBWAF_W"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneColorRGBWAF_W");
      }
      else if (spName.EndsWith("SpNameSuffixZoneColorRGBWAF_A"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneColorRGBWAF_A");
      }
      else if (spName.EndsWith("SpNameSuffixZoneColorRGBWAF_F"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneColorRGBWAF_F");
      }
      else if (spName.EndsWith("SpNameSuffixZoneColorRGBW"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixZoneColorRGBW");
      }
      else if (spName.EndsWith("SpNameSuffixSceneStore"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixSceneStore");
      }
      else if (spName.EndsWith("SpNameSuffixSceneEvents"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixSceneEvents");
      }
      else if (spName.EndsWith("SpNameSuffixSceneSet"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixSceneSet");
      }
      else if (spName.EndsWith("SpNameSuffixSceneOff"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixSceneOff");
      }
      else if (spName.EndsWith("SpNameSuffixSceneNudge"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixSceneNudge");
      }
      else if (spName.EndsWith("SpNameSuffixSceneOffset"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.SpNameSuffixSceneOffset");
      }
      else if (spName.EndsWith("<DaliLineOK>"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.DaliLineOK");
      }
      else if (spName.EndsWith("<DaliLineUnknown>"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.DaliLineUnknown");
      }
      else if (spName.EndsWith("<DaliLineFailure>"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.DaliLineFailure");
      }
      else if (spName.EndsWith("<DaliLineTestResult>"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.DaliLineTestResult");
      }
      else if (spName.EndsWith("<DaliLineTestTrigger>"))
      {
        spinf.DisplayName = TranslateDynSpName(spName, "Rapix.DaliLineTestTrigger");
      }

      // The token replacement runs after the suffix translation, so the line label inside the kept
      // prefix is localised too.
      if (spName.Contains("<DaliLine>"))
      {
        spinf.DisplayName = spinf.DisplayName.Replace("<DaliLine>", PDRes.GetString("Rapix.DaliLine"));
      }

      if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
      {
        sp.DisplayName = spinf.DisplayName;
      }
    }

    /// <summary>
    /// Long time plus ":" and the millisecond count without padding, e.g. 7 ms gives ":7".
    /// </summary>
    private string GetTimeString()
    {
      return DateTime.Now.ToLongTimeString() + ":" + DateTime.Now.Millisecond;
    }

    /// <summary>
    /// Takes the new list's ServerData into the current list and has the trimmer rebuild the
    /// property shared properties. A wrong value type leaves false and the exception message;
    /// FillChannelMap runs either way.
    /// </summary>
    public bool TriggerProperties(object value, ref string errorMessage)
    {
      bool ret = false;
      try
      {
        RapixPropertyChannelList newChannels = (RapixPropertyChannelList)value;
        this.PropertyOperatingProperties.ServerData = newChannels.ServerData;

        ret = SetDynamicSharedProperties_Properties(newChannels);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        errorMessage = ex.Message;
      }

      // Maps are rebuilt even after a failed trim, so they match whatever list is current.
      FillChannelMap();

      return ret;
    }

    /// <summary>
    /// Same sequence as TriggerProperties for the flag list.
    /// </summary>
    public bool TriggerFlags(object value, ref string errorMessage)
    {
      bool ret = false;
      try
      {
       RapixFlagChannelList newChannels = (RapixFlagChannelList)value;
       this.PropertyFlags.ServerData = newChannels.ServerData;
       ret = SetDynamicSharedProperties_Flags(newChannels);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        errorMessage = ex.Message;
      }

      FillChannelMap();

      return ret;
    }

    /// <summary>
    /// Same sequence for the zone and scene list; the trimmer receives every zone and scene
    /// handler.
    /// </summary>
    public bool TriggerZones(object value, ref string errorMessage)
    {
      bool ret = false;
      try
      {
        RapixChannelList newChannels = (RapixChannelList)value;
        this.PropertyChannels.ServerData = newChannels.ServerData;
        ret = SetDynamicSharedProperties(newChannels);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        errorMessage = ex.Message;
      }

      FillChannelMap();

      return ret;
    }
 
    /// <summary>
    /// Updates the persisted and runtime switch but does not start or stop the connection itself; a
    /// running connection check reopens the device once it is enabled, and when it is disabled the
    /// handlers and checks stop acting.
    /// </summary>
    public bool TriggerDriverOnOff(object value, ref string errorMessage)
    {
      bool ret = false;
      try
      {
        this.PropertyEnableDriver = (bool)value;
        _driverEnabled = PropertyEnableDriver;

        ret = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        errorMessage = ex.Message;
      }
      return ret;
    }

    /// <summary>
    /// Updates the stored server and all three ServerData copies; a live connection picks up the
    /// new server only at the next OpenRapix.
    /// </summary>
    public bool TriggerServer(object value, ref string errorMessage)
    {
      bool ret = false;
      try
      {
        this.PropertyServer = (string)value;
        this.PropertyChannels.ServerData.Server = this.PropertyServer;
        this.PropertyFlags.ServerData.Server = this.PropertyServer;
        this.PropertyOperatingProperties.ServerData.Server = this.PropertyServer;
        ret = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        errorMessage = ex.Message;
      }
      return ret;
    }

    /// <summary>
    /// Affects only channels without a stored fade time, and only at the next AfterLoad.
    /// </summary>
    public bool TriggerDefaultFadeTime(object value, ref string errorMessage)
    {
      bool ret = false;
      try
      {
        this.PropertyDefaultFadeTime = (int)value;
        ret = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        errorMessage = ex.Message;
      }
      return ret;
    }

    /// <summary>
    /// Takes effect at the next SendValuesAfterAllComponentsAreTurnedOn.
    /// </summary>
    public bool TriggerSendFadeTimeAtStartup(object value, ref string errorMessage)
    {
      bool ret = false;
      try
      {
        this.PropertySendFadeTimeAtStartup = (bool)value;
        ret = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        errorMessage = ex.Message;
      }
      return ret;
    }

    /// <summary>
    /// Takes effect when StartDaliUpdateTimer next runs, which happens in InitRapix.
    /// </summary>
    public bool TriggerDaliUpdateInterval(object value, ref string errorMessage)
    {
      bool ret = false;
      try
      {
        this.PropertyDaliUpdateInterval = (int)value;
        ret = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        errorMessage = ex.Message;
      }
      return ret;
    }

    /// <summary>
    /// Takes effect when OpenRapix next creates a wrapper.
    /// </summary>
    public bool TriggerTimeout(object value, ref string errorMessage)
    {
      bool ret = false;
      try
      {
        this.PropertyTimeout = (int)value;
        ret = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        errorMessage = ex.Message;
      }
      return ret;
    }

    /// <summary>
    /// ServerData receives the decrypted read-back of the stored value, so a failed round trip
    /// leaves an empty password there.
    /// </summary>
    public bool TriggerPassword(object value, ref string errorMessage)
    {
      bool ret = false;
      try
      {
        this.PropertyPassword = (string)value;
        this.PropertyChannels.ServerData.Password = this.PropertyPassword;
        this.PropertyFlags.ServerData.Password = this.PropertyPassword;
        this.PropertyOperatingProperties.ServerData.Password = this.PropertyPassword;
        ret = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        errorMessage = ex.Message;
      }
      return ret;
    }

    /// <summary>
    /// Updates the stored user and the three ServerData copies; login uses the new value at the
    /// next OpenRapix.
    /// </summary>
    public bool TriggerUser(object value, ref string errorMessage)
    {
      bool ret = false;
      try
      {
        this.PropertyUser = (string)value;
        this.PropertyChannels.ServerData.User = this.PropertyUser;
        this.PropertyFlags.ServerData.User = this.PropertyUser;
        this.PropertyOperatingProperties.ServerData.User = this.PropertyUser;
        ret = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        errorMessage = ex.Message;
      }
      return ret;
    }

    /// <summary>
    /// Methode: legt die Sharedproperties für die Zonen und Szenen an
    /// </summary>
    /// <param name="newList">neue Kanalliste</param>
    /// <returns></returns>
    private bool SetDynamicSharedProperties(RapixChannelList newList)
    {
      // All zone and scene handlers are passed on so any shared properties the trimmer creates for
      // new channels are wired like those made in InitDynamicProperties; any exception is traced
      // and gives false.
      bool b = true;
      try
      {
        lock (_lockOutputList)
        {
          RapixZonesSharedPropertyCandidateListTrimmer.Trim(
              new GetComponentIDDelegate(GetID),
              this.SharedProperties,
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneOnOffReceived),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneLevelReceived),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneUpOnReceived),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneDownOffReceived),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneFadeTimeReceived),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneLevelDirectReceived),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneTargetLevelDirectReceived),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_SceneSet),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_SceneOff),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_SceneNudge),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_SceneOffset),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_SceneStore),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorCt),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorXy_X),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorXy_Y),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorRgbwaf_R),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorRgbwaf_G),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorRgbwaf_B),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorRgbwaf_W),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorRgbwaf_A),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorRgbwaf_F),
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneColorRgbw),

              newList, this.PropertyChannels, ComponentCommunicationFacade.Singleton);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        b = false;
      }
      return b;
    }

    private bool SetDynamicSharedProperties_Properties(RapixPropertyChannelList newList)
    {
      // Only SPHandler_PropertyValue is passed, since every property channel has a single shared
      // property.
      bool b = true;
      try
      {
        lock (_lockOutputList)
        {
          RapixPropertiesSharedPropertyCandidateListTrimmer.Trim(
              new GetComponentIDDelegate(GetID),
              this.SharedProperties,
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_PropertyValue),

              newList, this.PropertyOperatingProperties, ComponentCommunicationFacade.Singleton);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        b = false;
      }
      return b;
    }

    private bool SetDynamicSharedProperties_Flags(RapixFlagChannelList newList)
    {
      // Only SPHandler_FlagState is passed, for the single bool shared property of each flag.
      bool b = true;
      try
      {
        lock (_lockOutputList)
        {
          RapixFlagsSharedPropertyCandidateListTrimmer.Trim(
              new GetComponentIDDelegate(GetID),
              this.SharedProperties,
              new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_FlagState),

              newList, this.PropertyFlags, ComponentCommunicationFacade.Singleton);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        b = false;
      }
      return b;
    }

    /// <summary>
    /// Pattern shared by the zone handlers: check the driver gate, strip the suffix to get the
    /// channel name, look up the channel, check the value type, send the command, mark the outputs
    /// undefined on failure, and log the request and response. Non-bool values are ignored without
    /// a message.
    /// </summary>
    private void SPHandler_ZoneOnOffReceived(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        string channelName = HelperFunctions.GetZoneChannelNameFromeSpName(sharedProperty.Name, "SpNameSuffixZoneOnOff");

        // The channel must be in the name map and still in the list; a renamed or removed channel
        // makes the write a no-op.
        if (_channelMapZoneNameToId.ContainsKey(channelName) == true &&
          this.PropertyChannels.Contains(_channelMapZoneNameToId[channelName]) == true)
        {
          RapixChannel channel = this.PropertyChannels[_channelMapZoneNameToId[channelName]];

          if (SydefenValueChecker.IsBoolean(value))
          {
            bool bVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            string sRaw_Send = "";
            string sRaw_Response = "";
            string errorMessage = "";
            if (!_rapix.Zone_SwitchOnOff(out sRaw_Send, out sRaw_Response, channel.RapixNumber, bVal, true, out errorMessage))
            {
              SetZoneOutputSpsToUndefied(channel);
            }
            PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneOnOffReceived: " + ex.Message);
      }
    }

    /// <summary>
    /// Sends null to the 14 level, on/off and colour outputs of a zone; the error and event outputs
    /// are left as they are. Status replies later overwrite these values.
    /// </summary>
    private void SetZoneOutputSpsToUndefied(RapixChannel channel)
    {
      SharedProperty spOnOff = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneOnOff"));
      if (spOnOff != null)
      {
        spOnOff.SendValue(null);
      }

      SharedProperty spLevel = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneLevel"));
      if (spLevel != null)
      {
        spLevel.SendValue(null);
      }

      SharedProperty spLevelDirect = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneLevelDirect"));
      if (spLevelDirect != null)
      {
        spLevelDirect.SendValue(null);
      }

      SharedProperty spTargetLevelDirect = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneTargetLevelDirect"));
      if (spTargetLevelDirect != null)
      {
        spTargetLevelDirect.SendValue(null);
      }

      SharedProperty spCt = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorCt"));
      if (spCt != null)
      {
        spCt.SendValue(null);
      }

      SharedProperty spX = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorXy_X"));
      if (spX != null)
      {
        spX.SendValue(null);
      }

      SharedProperty spY = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorXy_Y"));
      if (spY != null)
      {
        spY.SendValue(null);
      }

      SharedProperty spR = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_R"));
      if (spR != null)
      {
        spR.SendValue(null);
      }

      SharedProperty spG = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_G"));
      if (spG != null)
      {
        spG.SendValue(null);
      }

      SharedProperty spB = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_B"));
      if (spB != null)
      {
        spB.SendValue(null);
      }

      SharedProperty spW = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_W"));
      if (spW != null)
      {
        spW.SendValue(null);
      }

      SharedProperty spA = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_A"));
      if (spA != null)
      {
        spA.SendValue(null);
      }

      SharedProperty spF = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBWAF_F"));
      if (spF != null)
      {
        spF.SendValue(null);
      }

      SharedProperty spRgbw = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromZoneChannelName(channel, "SpNameSuffixZoneColorRGBW"));
      if (spRgbw != null)
      {
        spRgbw.SendValue(null);
      }
    }

    /// <summary>
    /// Sends null to the Set, Off, Nudge and Offset outputs of a scene after a failed scene
    /// command.
    /// </summary>
    private void SetSceneOutputSpsToUndefied(RapixChannel channel)
    {
      SharedProperty spSet = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSceneChannelName(channel, "SpNameSuffixSceneSet"));
      if (spSet != null)
      {
        spSet.SendValue(null);
      }

      SharedProperty spOff = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSceneChannelName(channel, "SpNameSuffixSceneOff"));
      if (spOff != null)
      {
        spOff.SendValue(null);
      }

      SharedProperty spNudge = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSceneChannelName(channel, "SpNameSuffixSceneNudge"));
      if (spNudge != null)
      {
        spNudge.SendValue(null);
      }

      SharedProperty spOffset = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSceneChannelName(channel, "SpNameSuffixSceneOffset"));
      if (spOffset != null)
      {
        spOffset.SendValue(null);
      }
    }

    /// <summary>
    /// Returns the zone channel for a shared property name with the given suffix removed, or null
    /// when the name is unknown or the channel has left the list.
    /// </summary>
    private RapixChannel GetChannel(string name, string spSuffix)
    {
      RapixChannel ret = null;

      string channelName = HelperFunctions.GetZoneChannelNameFromeSpName(name, spSuffix);

      if (_channelMapZoneNameToId.ContainsKey(channelName) == true &&
        this.PropertyChannels.Contains(_channelMapZoneNameToId[channelName]) == true)
      {
        ret = this.PropertyChannels[_channelMapZoneNameToId[channelName]];
      }
      return ret;
    }

    /// <summary>
    /// Accepts a numeric fade time as UInt16; a negative value or one above 65535 makes Convert
    /// throw and is only traced. A failed command leaves _fadeTime unchanged and does not mark
    /// outputs undefined.
    /// </summary>
    private void SPHandler_ZoneFadeTimeReceived(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    { 
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        string channelName = HelperFunctions.GetZoneChannelNameFromeSpName(sharedProperty.Name, "SpNameSuffixZoneFadeTime");

        if (_channelMapZoneNameToId.ContainsKey(channelName) == true &&
          this.PropertyChannels.Contains(_channelMapZoneNameToId[channelName]) == true)
        {
          RapixChannel channel = this.PropertyChannels[_channelMapZoneNameToId[channelName]];

          if (SydefenValueChecker.IsNumeric(value))
          {
            UInt16 levVal = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
            string sRaw_Send;
            string sRaw_Response;
            string errorMessage;
            // Only a successful command updates the map and persists the whole map via
            // RuntimeValue_Store.
            if (_rapix.Zone_SetFadeTime(out sRaw_Send, out sRaw_Response, channel.RapixNumber, levVal, true, out errorMessage))
            {
              if (_FadeTime.ContainsKey(channel.RapixNumber) == false)
              {
                _FadeTime.Add(channel.RapixNumber, levVal);
              }
              else
              {
                _FadeTime[channel.RapixNumber] = levVal;
              }

              RuntimeValue_Store();
            }
            PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneFadeTimeReceived: " + ex.Message);
      }
    }

    /// <summary>
    /// Numeric levels above 255 are clamped to 255, so 300 goes out as 255. A successful command
    /// stores the level on the channel for the colour handlers, and a failed one marks the outputs
    /// undefined.
    /// </summary>
    private void SPHandler_ZoneLevelReceived(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {

      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        string channelName = HelperFunctions.GetZoneChannelNameFromeSpName(sharedProperty.Name, "SpNameSuffixZoneLevel");

        if (_channelMapZoneNameToId.ContainsKey(channelName) == true &&
          this.PropertyChannels.Contains(_channelMapZoneNameToId[channelName]) == true)
        {
          RapixChannel channel = this.PropertyChannels[_channelMapZoneNameToId[channelName]];

          if (SydefenValueChecker.IsNumeric(value))
          {
            int levVal = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

            if (levVal > 255)
              levVal = 255;

            string sRaw_Send = "";
            string sRaw_Response = "";
            string errorMessage = "";
            // This handler passes -1 where the direct handlers pass 0; that argument is the only
            // difference between them.
            if (_rapix.Zone_SwitchToLevel(
                  out sRaw_Send, out sRaw_Response, channel.RapixNumber, (byte)levVal,
                  -1, true, out errorMessage))
            {
              channel.SetValue("SpNameSuffixZoneLevel", levVal);
            }
            else
            {
              SetZoneOutputSpsToUndefied(channel);
            }
            PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneLevelReceived: " + ex.Message);
      }
    }

    /// <summary>
    /// Sends a colour temperature together with the channel's stored level, which may be null if no
    /// level is known yet; values above 65535 throw in Convert and are only traced.
    /// </summary>
    private void SPHandler_ZoneColorCt(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    { 
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {

        RapixChannel channel = GetChannel(sharedProperty.Name, "SpNameSuffixZoneColorCt");

        if (channel == null)
        {
          return;
        }

        if (SydefenValueChecker.IsNumeric(value))
        {
          UInt16 val = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
          //not allowed -> temporary workarround
          if (val == 65535)
          {
            val = 65534;
          }

          string sRaw_Send = "";
          string sRaw_Response = "";
          string errorMessage = "";
          if (!_rapix.Zone_SetColor_ColorTemperature(channel.RapixNumber, channel.GetValue("SpNameSuffixZoneLevel"),
                                                     val, -1, true, out sRaw_Send, out sRaw_Response, out errorMessage))
          {
            SetZoneOutputSpsToUndefied(channel);
          }
          PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneColorCt: " + ex.Message);
      }
    }

    /// <summary>
    /// Sends x with 65535 for y; user values of 65535 become 65534, keeping 65535 free as the value
    /// for the coordinate not being set.
    /// </summary>
    private void SPHandler_ZoneColorXy_X(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        RapixChannel channel = GetChannel(sharedProperty.Name, "SpNameSuffixZoneColorXy_X");

        if (channel == null)
        {
          return;
        }

        if (SydefenValueChecker.IsNumeric(value))
        {
          UInt16 val = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
          //not allowed -> temporary workarround
          if (val == 65535)
          {
            val = 65534;
          }

          string sRaw_Send = "";
          string sRaw_Response = "";
          string errorMessage = "";
          if (!_rapix.Zone_SetColor_ColorXy(channel.RapixNumber, channel.GetValue("SpNameSuffixZoneLevel"),
                                            val, 65535, -1, true, out sRaw_Send, out sRaw_Response, out errorMessage))
          {
            SetZoneOutputSpsToUndefied(channel);
          }
          PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneColorXy_X: " + ex.Message);
      }
    }

    /// <summary>
    /// Mirror of the x handler: x goes out as 65535 and y carries the value.
    /// </summary>
    private void SPHandler_ZoneColorXy_Y(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        RapixChannel channel = GetChannel(sharedProperty.Name, "SpNameSuffixZoneColorXy_Y");

        if (channel == null)
        {
          return;
        }

        if (SydefenValueChecker.IsNumeric(value))
        {
          UInt16 val = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
          //not allowed -> temporary workarround
          if (val == 65535)
          {
            val = 65534;
          }

          string sRaw_Send = "";
          string sRaw_Response = "";
          string errorMessage = "";
          if (!_rapix.Zone_SetColor_ColorXy(channel.RapixNumber, channel.GetValue("SpNameSuffixZoneLevel"),
                                            65535, val, -1, true, out sRaw_Send, out sRaw_Response, out errorMessage))
          {
            SetZoneOutputSpsToUndefied(channel);
          }
          PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneColorXy_Y: " + ex.Message);
      }
    }

    /// <summary>
    /// Sets only R and sends 255 for the other five channels; values above 255 throw in
    /// Convert.ToByte and are traced, so nothing is sent.
    /// </summary>
    private void SPHandler_ZoneColorRgbwaf_R(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    { 
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        RapixChannel channel = GetChannel(sharedProperty.Name, "SpNameSuffixZoneColorRGBWAF_R");

        if (channel == null)
        {
          return;
        }
        if (SydefenValueChecker.IsNumeric(value))
        {
          Byte val = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
          
          if (val == 255)
          {
            val = 254;
          }

          string sRaw_Send = "";
          string sRaw_Response = "";
          string errorMessage = "";
          if (!_rapix.Zone_SetColor_ColorRgbWaf(channel.RapixNumber, channel.GetValue("SpNameSuffixZoneLevel"),
                                                val, 255, 255, 255, 255, 255, -1, true, out sRaw_Send, out sRaw_Response, out errorMessage))
          {
            SetZoneOutputSpsToUndefied(channel);
          }
          PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneColorRgbwaf_R: " + ex.Message);
      }
    }

    /// <summary>
    /// Same as the R handler with the value in the G position.
    /// </summary>
    private void SPHandler_ZoneColorRgbwaf_G(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    { 
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        RapixChannel channel = GetChannel(sharedProperty.Name, "SpNameSuffixZoneColorRGBWAF_G");

        if (channel == null)
        {
          return;
        }
        if (SydefenValueChecker.IsNumeric(value))
        {
          Byte val = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));

          if (val == 255)
          {
            val = 254;
          }

          string sRaw_Send = "";
          string sRaw_Response = "";
          string errorMessage = "";
          if (!_rapix.Zone_SetColor_ColorRgbWaf(channel.RapixNumber, channel.GetValue("SpNameSuffixZoneLevel"),
                                                255, val, 255, 255, 255, 255, -1, true, out sRaw_Send, out sRaw_Response, out errorMessage))
          {
            SetZoneOutputSpsToUndefied(channel);
          }
          PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneColorRgbwaf_G: " + ex.Message);
      }
    }

    /// <summary>
    /// Same as the R handler with the value in the B position.
    /// </summary>
    private void SPHandler_ZoneColorRgbwaf_B(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    { 
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        RapixChannel channel = GetChannel(sharedProperty.Name, "SpNameSuffixZoneColorRGBWAF_B");

        if (channel == null)
        {
          return;
        }
        if (SydefenValueChecker.IsNumeric(value))
        {
          Byte val = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));

          if (val == 255)
          {
            val = 254;
          }

          string sRaw_Send = "";
          string sRaw_Response = "";
          string errorMessage = "";
          if (!_rapix.Zone_SetColor_ColorRgbWaf(channel.RapixNumber, channel.GetValue("SpNameSuffixZoneLevel"),
                                                255, 255, val, 255, 255, 255, -1, true, out sRaw_Send, out sRaw_Response, out errorMessage))
          {
            SetZoneOutputSpsToUndefied(channel);
          }
          PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneColorRgbwaf_B: " + ex.Message);
      }
    }

    /// <summary>
    /// Same as the R handler with the value in the W position.
    /// </summary>
    private void SPHandler_ZoneColorRgbwaf_W(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        RapixChannel channel = GetChannel(sharedProperty.Name, "SpNameSuffixZoneColorRGBWAF_W");

        if (channel == null)
        {
          return;
        }
        if (SydefenValueChecker.IsNumeric(value))
        {
          Byte val = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));

          if (val == 255)
          {
            val = 254;
          }

          string sRaw_Send = "";
          string sRaw_Response = "";
          string errorMessage = "";
          if (!_rapix.Zone_SetColor_ColorRgbWaf(channel.RapixNumber, channel.GetValue("SpNameSuffixZoneLevel"),
                                                255, 255, 255, val, 255, 255, -1, true, out sRaw_Send, out sRaw_Response, out errorMessage))
          {
            SetZoneOutputSpsToUndefied(channel);
          }
          PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneColorRgbwaf_W: " + ex.Message);
      }
    }

    /// <summary>
    /// Same as the R handler with the value in the A position.
    /// </summary>
    private void SPHandler_ZoneColorRgbwaf_A(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        RapixChannel channel = GetChannel(sharedProperty.Name, "SpNameSuffixZoneColorRGBWAF_A");

        if (channel == null)
        {
          return;
        }
        if (SydefenValueChecker.IsNumeric(value))
        {
          Byte val = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));

          if (val == 255)
          {
            val = 254;
          }

          string sRaw_Send = "";
          string sRaw_Response = "";
          string errorMessage = "";
          if (!_rapix.Zone_SetColor_ColorRgbWaf(channel.RapixNumber, channel.GetValue("SpNameSuffixZoneLevel"),
                                                255, 255, 255, 255, val, 255, -1, true, out sRaw_Send, out sRaw_Response, out errorMessage))
          {
            SetZoneOutputSpsToUndefied(channel);
          }
          PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneColorRgbwaf_A: " + ex.Message);
      }
    }

    /// <summary>
    /// Same as the R handler with the value in the F position.
    /// </summary>
    private void SPHandler_ZoneColorRgbwaf_F(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        RapixChannel channel = GetChannel(sharedProperty.Name, "SpNameSuffixZoneColorRGBWAF_F");

        if (channel == null)
        {
          return;
        }
        if (SydefenValueChecker.IsNumeric(value))
        {
          Byte val = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));

          if (val == 255)
          {
            val = 254;
          }

          string sRaw_Send = "";
          string sRaw_Response = "";
          string errorMessage = "";
          if (!_rapix.Zone_SetColor_ColorRgbWaf(channel.RapixNumber, channel.GetValue("SpNameSuffixZoneLevel"),
                                                255, 255, 255, 255, 255, val, -1, true, out sRaw_Send, out sRaw_Response, out errorMessage))
          {
            SetZoneOutputSpsToUndefied(channel);
          }
          PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneColorRgbwaf_F: " + ex.Message);
      }
    }

    /// <summary>
    /// Needs a byte array data point with exactly 4 bytes; any other length is ignored and a
    /// different data point type makes the cast throw into the trace. Each 255 becomes 254, and A
    /// and F go out as 255.
    /// </summary>
    private void SPHandler_ZoneColorRgbw(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {

      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        RapixChannel channel = GetChannel(sharedProperty.Name, "SpNameSuffixZoneColorRGBW");

        if (channel == null)
        {
          return;
        }
        if (SydefenValueChecker.IsDataPointValue(value))
        {
          DataPointByteArrayValue val = (DataPointByteArrayValue)value;

          byte[] array = val.GetDataPointByteArrayValue();

          if (array.Length == 4)
          {
            Byte R = array[0];
            Byte G = array[1];
            Byte B = array[2];
            Byte W = array[3];
            
            if (R == 255)
            {
              R = 254;
            }
           
            if (G == 255)
            {
              G = 254;
            }

            if (B == 255)
            {
              B = 254;
            }

            if (W == 255)
            {
              W = 254;
            }

            string sRaw_Send = "";
            string sRaw_Response = "";
            string errorMessage = "";
            if (!_rapix.Zone_SetColor_ColorRgbWaf(channel.RapixNumber, channel.GetValue("SpNameSuffixZoneLevel"),
                                                R, G, B, W, 255, 255, -1, true, out sRaw_Send, out sRaw_Response, out errorMessage))
            {
              SetZoneOutputSpsToUndefied(channel);
            }
            PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneColorRgbw: " + ex.Message);
      }
    }

    /// <summary>
    /// Same as SPHandler_ZoneLevelReceived except that 0 is passed as the fade argument.
    /// </summary>
    private void SPHandler_ZoneLevelDirectReceived(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        string channelName = HelperFunctions.GetZoneChannelNameFromeSpName(sharedProperty.Name, "SpNameSuffixZoneLevelDirect");

        if (_channelMapZoneNameToId.ContainsKey(channelName) == true &&
          this.PropertyChannels.Contains(_channelMapZoneNameToId[channelName]) == true)
        {
          RapixChannel channel = this.PropertyChannels[_channelMapZoneNameToId[channelName]];

          if (SydefenValueChecker.IsNumeric(value))
          {
            int levVal = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

            if (levVal > 255)
              levVal = 255;

            string sRaw_Send = "";
            string sRaw_Response = "";
            string errorMessage = "";
            if (_rapix.Zone_SwitchToLevel(
                  out sRaw_Send, out sRaw_Response, channel.RapixNumber, (byte)levVal,
                  0 /*dimm directly*/, true, out errorMessage))
            {
              channel.SetValue("SpNameSuffixZoneLevel", levVal);
            }
            else
            {
              SetZoneOutputSpsToUndefied(channel);
            }
            PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneLevelDirectReceived: " + ex.Message);
      }
    }

    /// <summary>
    /// Sends exactly the same command as SPHandler_ZoneLevelDirectReceived; only the shared
    /// property suffix differs.
    /// </summary>
    private void SPHandler_ZoneTargetLevelDirectReceived(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        string channelName = HelperFunctions.GetZoneChannelNameFromeSpName(sharedProperty.Name, "SpNameSuffixZoneTargetLevelDirect");

        if (_channelMapZoneNameToId.ContainsKey(channelName) == true &&
          this.PropertyChannels.Contains(_channelMapZoneNameToId[channelName]) == true)
        {
          RapixChannel channel = this.PropertyChannels[_channelMapZoneNameToId[channelName]];

          if (SydefenValueChecker.IsNumeric(value))
          {
            int levVal = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

            if (levVal > 255)
              levVal = 255;

            string sRaw_Send = "";
            string sRaw_Response = "";
            string errorMessage = "";
            if (_rapix.Zone_SwitchToLevel(
                  out sRaw_Send, out sRaw_Response, channel.RapixNumber, (byte)levVal,
                  0 /*dimm directly*/, true, out errorMessage))
            {
              channel.SetValue("SpNameSuffixZoneLevel", levVal);
            }
            else
            {
              SetZoneOutputSpsToUndefied(channel);
            }
            PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneTargetLevelDirectReceived: " + ex.Message);
      }
    }

    /// <summary>
    /// Treats the value as a step: null becomes 1, a negative value its absolute value, and
    /// anything above 255 becomes 255; e.g. -20 steps by 20 and 400 by 255.
    /// </summary>
    private void SPHandler_ZoneUpOnReceived(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {

      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        string channelName = HelperFunctions.GetZoneChannelNameFromeSpName(sharedProperty.Name, "SpNameSuffixZoneUpOn");

        if (_channelMapZoneNameToId.ContainsKey(channelName) == true &&
          this.PropertyChannels.Contains(_channelMapZoneNameToId[channelName]) == true)
        {
          RapixChannel channel = this.PropertyChannels[_channelMapZoneNameToId[channelName]];

          if (SydefenValueChecker.IsNumeric(value))
          {
            int? number = SydefenValueConverter.ConvertToInt32(value);

            if (number == null)
            {
              number = 1;
            }

            if (number < 0)
            {
              number = number * -1;
            }

            if (number > 255)
            {
              number = (int)255;
            }
            byte levVal = (byte)number.Value;

        

            string sRaw_Send = "";
            string sRaw_Response = "";
            string errorMessage = "";
            if (!_rapix.Zone_SwitchLevelUpOn(out sRaw_Send, out sRaw_Response,
                                        channel.RapixNumber, levVal,
                                        true, out errorMessage))
            {
              SetZoneOutputSpsToUndefied(channel);
            }
            PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneUpOnReceived: " + ex.Message);
      }
    }

    /// <summary>
    /// Same step rules as up/on, sent with Zone_SwitchLevelDownOff.
    /// </summary>
    private void SPHandler_ZoneDownOffReceived(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {

      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        string channelName = HelperFunctions.GetZoneChannelNameFromeSpName(sharedProperty.Name, "SpNameSuffixZoneDownOff");

        if (_channelMapZoneNameToId.ContainsKey(channelName) == true &&
          this.PropertyChannels.Contains(_channelMapZoneNameToId[channelName]) == true)
        {
          RapixChannel channel = this.PropertyChannels[_channelMapZoneNameToId[channelName]];
          if (SydefenValueChecker.IsNumeric(value))
          {
            int? number = SydefenValueConverter.ConvertToInt32(value);

            if (number == null)
            {
              number = 1;
            }

            if (number < 0)
            {
              number = number * -1;
            }

            if (number > 255)
            {
              number = (int)255;
            }
            byte levVal = (byte)number.Value;

            

            string sRaw_Send = "";
            string sRaw_Response = "";
            string errorMessage = "";
            if (!_rapix.Zone_SwitchLevelDownOff(out sRaw_Send, out sRaw_Response,
                                         channel.RapixNumber, levVal,
                                         true, out errorMessage))
            {
                SetZoneOutputSpsToUndefied(channel);
            }
            PrintSendZoneResponse(sRaw_Send, sRaw_Response, channel);
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_ZoneDownOffReceived: " + ex.Message);
      }
    }

	


    /// <summary>
    /// Acts only on true; false is reported on Debug and sends nothing, and a failed command marks
    /// the scene outputs undefined.
    /// </summary>
    private void SPHandler_SceneSet(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        string channelName = HelperFunctions.GetSceneChannelNameFromeSpName(sharedProperty.Name, "SpNameSuffixSceneSet");

        if (_channelMapSceneNameToId.ContainsKey(channelName) == true &&
          this.PropertyChannels.Contains(_channelMapSceneNameToId[channelName]) == true)
        {
          RapixChannel channel = this.PropertyChannels[_channelMapSceneNameToId[channelName]];

          if (SydefenValueChecker.IsBoolean(value))
          {
            bool bVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            if (bVal == true)
            {
              string sRaw_Send = "";
              string sRaw_Response = "";
              string errorMessage = "";
              if (!_rapix.Xiene_Set(out sRaw_Send, out sRaw_Response, channel.RapixNumber, true, out errorMessage))
              {
                SetSceneOutputSpsToUndefied(channel);
              }
              PrintSendSceneResponse(sRaw_Send, sRaw_Response, channel);
            }
            else
            {
              _spOutDebug.SendValue("Ignoring SetScene trigger - expected <true> to trigger the scene");
            }
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_SceneSet: " + ex.Message);
      }
    }

    /// <summary>
    /// Accepts any value, with no type check, and stores the current zone levels into the scene;
    /// the command result is only logged, not checked.
    /// </summary>
    private void SPHandler_SceneStore(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {

      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        string channelName = HelperFunctions.GetSceneChannelNameFromeSpName(sharedProperty.Name, "SpNameSuffixSceneStore");

        if (_channelMapSceneNameToId.ContainsKey(channelName) == true &&
          this.PropertyChannels.Contains(_channelMapSceneNameToId[channelName]) == true)
        {
          RapixChannel channel = this.PropertyChannels[_channelMapSceneNameToId[channelName]];

          string sRaw_Send = "";
          string sRaw_Response = "";
          string errorMessage = "";
          _rapix.Xiene_StoreCurrentLevels(out sRaw_Send, out sRaw_Response, channel.RapixNumber, true, out errorMessage);
          PrintSendSceneResponse(sRaw_Send, sRaw_Response, channel);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_SceneSet: " + ex.Message);
      }
    }

    /// <summary>
    /// Mirror of SPHandler_SceneSet using Xiene_Off; only true triggers it.
    /// </summary>
    private void SPHandler_SceneOff(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {

      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        string channelName = HelperFunctions.GetSceneChannelNameFromeSpName(sharedProperty.Name, "SpNameSuffixSceneOff");

        if (_channelMapSceneNameToId.ContainsKey(channelName) == true &&
          this.PropertyChannels.Contains(_channelMapSceneNameToId[channelName]) == true)
        {
          RapixChannel channel = this.PropertyChannels[_channelMapSceneNameToId[channelName]];

          if (SydefenValueChecker.IsBoolean(value))
          {
            bool bVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            if (bVal == true)
            {
              string sRaw_Send = "";
              string sRaw_Response = "";
              string errorMessage = "";
              if (!_rapix.Xiene_Off(out sRaw_Send, out sRaw_Response, channel.RapixNumber, true, out errorMessage))
              {
                SetSceneOutputSpsToUndefied(channel);
              }
              PrintSendSceneResponse(sRaw_Send, sRaw_Response, channel);
            }
            else
            {
              _spOutDebug.SendValue("Ignoring SceneOff trigger - expected <true> to switch off the scene");
            }
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_SceneOff: " + ex.Message);
      }
    }

    /// <summary>
    /// Passes the numeric value as an int nudge; a value that will not convert is reported on
    /// Debug.
    /// </summary>
    private void SPHandler_SceneNudge(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        string channelName = HelperFunctions.GetSceneChannelNameFromeSpName(sharedProperty.Name, "SpNameSuffixSceneNudge");

        if (_channelMapSceneNameToId.ContainsKey(channelName) == true &&
          this.PropertyChannels.Contains(_channelMapSceneNameToId[channelName]) == true)
        {
          RapixChannel channel = this.PropertyChannels[_channelMapSceneNameToId[channelName]];

          if (SydefenValueChecker.IsNumeric(value))
          {
            int? nudgeValue = SydefenValueConverter.ConvertToInt32(value);
            if (nudgeValue != null)
            {
              string sRaw_Send = "";
              string sRaw_Response = "";
              string errorMessage = "";
              if (!_rapix.Xiene_Nudge(out sRaw_Send, out sRaw_Response, channel.RapixNumber, nudgeValue.Value, true, out errorMessage))
              {
                SetSceneOutputSpsToUndefied(channel);
              }
              PrintSendSceneResponse(sRaw_Send, sRaw_Response, channel);
            }
            else
            {
              _spOutDebug.SendValue("Ignoring SceneNudge trigger - unexpected nudge value");
            }
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_SceneNudge: " + ex.Message);
      }
    }

    /// <summary>
    /// Looks the channel up by the full shared property name and sends the bool state to its group
    /// and flag; the result is neither checked nor logged.
    /// </summary>
    private void SPHandler_FlagState(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {

      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        if (_channelMapFlagSpNameToId.ContainsKey(sharedProperty.Name) == true &&
          this.PropertyFlags.Contains(_channelMapFlagSpNameToId[sharedProperty.Name]) == true)
        {
          RapixFlagChannel channel = this.PropertyFlags[_channelMapFlagSpNameToId[sharedProperty.Name]];

          if (SydefenValueChecker.IsBoolean(value))
          {
            bool bVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);

            string sRaw_Send = "";
            string sRaw_Response = "";
            string errorMessage = "";
            _rapix.Flags_SetState(out sRaw_Send, out sRaw_Response,
                channel.GroupId, channel.FlagId, bVal, true, out errorMessage);
            
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_PropertyValue: " + ex.Message);
      }
    }
    
    /// <summary>
    /// Converts the value to a byte; a null result from the converter is reported on Debug instead
    /// of being sent, and the set result is not checked.
    /// </summary>
    private void SPHandler_PropertyValue(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {

      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        if (_channelMapPropertySpNameToId.ContainsKey(sharedProperty.Name) == true &&
          this.PropertyOperatingProperties.Contains(_channelMapPropertySpNameToId[sharedProperty.Name]) == true)
        {
          RapixPropertyChannel channel = this.PropertyOperatingProperties[_channelMapPropertySpNameToId[sharedProperty.Name]];

          if (SydefenValueChecker.IsNumeric(value))
          {
            byte? bVal = SydefenValueConverter.ConvertToByteDotNetType(value);

            if (bVal != null)
            {
              string sRaw_Send = "";
              string sRaw_Response = "";
              string errorMessage = "";
              _rapix.OperatingProperties_SetValue(out sRaw_Send, out sRaw_Response,
                  channel.PropertyId, bVal.Value, true, out errorMessage);
            }
            else
            {
              _spOutDebug.SendValue("Ignoring Property value trigger - unexpected value");
            }
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_PropertyValue: " + ex.Message);
      }
    }
    
    /// <summary>
    /// Same flow as SPHandler_SceneNudge using Xiene_Offset; a failed command marks the scene
    /// outputs undefined.
    /// </summary>
    private void SPHandler_SceneOffset(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        string channelName = HelperFunctions.GetSceneChannelNameFromeSpName(sharedProperty.Name, "SpNameSuffixSceneOffset");

        if (_channelMapSceneNameToId.ContainsKey(channelName) == true &&
          this.PropertyChannels.Contains(_channelMapSceneNameToId[channelName]) == true)
        {
          RapixChannel channel = this.PropertyChannels[_channelMapSceneNameToId[channelName]];

          if (SydefenValueChecker.IsNumeric(value))
          {
            int? offsetValue = SydefenValueConverter.ConvertToInt32(value);
            if (offsetValue != null)
            {
              string sRaw_Send = "";
              string sRaw_Response = "";
              string errorMessage = "";
              if (!_rapix.Xiene_Offset(out sRaw_Send, out sRaw_Response, channel.RapixNumber, offsetValue.Value, true, out errorMessage))
              {
                SetSceneOutputSpsToUndefied(channel);
              }

              PrintSendSceneResponse(sRaw_Send, sRaw_Response, channel);
            }
            else
            {
              _spOutDebug.SendValue("Ignoring SceneOffset trigger - unexpected offset value");
            }
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Rapix SPHandler_SceneOffset: " + ex.Message);
      }
    }

    /// <summary>
    /// Answers a DALI test query from the cached device errors. The result holds the low 6 bits of
    /// the request plus bit 8, and bits 11 and 22 when the stored status has bit 1, 2 or 6. Bit 19
    /// is added for status bit 1, bit 16 for status bit 2 or 6, and bit 15 when no status is
    /// cached. Every exception is swallowed.
    /// </summary>
    private void SPHandler_DaliTestTrigger(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      if (_driverEnabled == false)
      {
        return;
      }

      try
      {
        string spName = sharedProperty.Name;

        int dfbLine = -1;

        string[] spNameParts = spName.Split('#');
        // For "Dali#<DaliLine> 2#<DaliLineTestTrigger>", splitting on '#' gives "<DaliLine> 2" and
        // splitting that on a space gives "2", so the line index becomes 1.
        string[] spNamePart1Parts = spNameParts[1].Split(' ');
        int.TryParse(spNamePart1Parts[1], out dfbLine);
        dfbLine = dfbLine - 1;

        if (SydefenValueChecker.IsNumeric(value))
        {
          UInt16 val = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));

          int pos = -1;

          // With bit 7 set, pos becomes the 6-bit address plus 1 and the subtraction below brings
          // it back to 0 to 63; without it pos ends at -2, which matches no device and so sets bit
          // 15.
          if((val & 0x80) == 0x80)
          {
            pos = (val & 0x3F) + 1;
          }

          // Example: request 0x85 gives address 5 and result 5 | 256 = 261; a cached status of 2
          // then adds bits 11, 22 and 19, for 4720901.
          uint result = (uint)(val & 0x3F);
          result = SetBit(result, 8);
          
            pos = pos - 1;

            if (dfbLine >=0 && dfbLine < MaxNumberOfDaliLines)
            {
              // A status cached as -1 from an empty field becomes 0xFFFFFFFF after the cast, so
              // all three tested bits count as set.
              if (_daliLineDeviceErrors.ContainsKey(dfbLine) && _daliLineDeviceErrors[dfbLine].ContainsKey(pos))
              {
                uint status = (uint)_daliLineDeviceErrors[dfbLine][pos];
                if (IsBitSet(status, 1) || IsBitSet(status, 2) || IsBitSet(status, 6))
                {
                  result = SetBit(result, 11);
                  result = SetBit(result, 22);
                }

                if(IsBitSet(status,1))
                {
                  result = SetBit(result, 19);
                }
                if (IsBitSet(status, 2))
                {
                  result = SetBit(result, 16);
                }
                if (IsBitSet(status, 6))
                {
                  result = SetBit(result, 16);
                }
              }
              else
              {
                result = SetBit(result, 15);
              }
            }

          DataPoint4OctetUnsignedValue dp = new DataPoint4OctetUnsignedValue(result);
          // A line index outside 0 to 3 skips the lookup and throws here into the empty catch, so
          // nothing is published.
          _spOutDaliLineResult[dfbLine].SendValue(dp);
        }
      }
      catch
      {
        //Wertesalat
      }
    }

    /// <summary>
    /// Tests one bit at zero-based position 0 to 31, e.g. IsBitSet(6, 1) is true and IsBitSet(6, 0)
    /// is false.
    /// </summary>
    public bool IsBitSet(uint value, byte bitPosition)
    {
      return ((value & ((uint)1 << bitPosition)) != 0);
    }

    /// <summary>
    /// Shifts a ulong and casts back to uint, keeping the low 32 bits; e.g. SetBit(261, 11) gives
    /// 2309.
    /// </summary>
    public uint SetBit(uint value, byte bitPosition)
    {
      return (uint)(value | ((ulong)1 << bitPosition));
    }

    /// <summary>
    /// While connected it requests the status of all zones, scenes, operating properties and flags;
    /// the replies arrive as message events, and only the zone and scene request texts are logged.
    /// Without a connection it does nothing.
    /// </summary>
    private void SPHandler_GetAllZoneStates(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      if (_driverEnabled == false)
      {
        return;
      }

      string sRaw_Send;
      string sRaw_Response;
      ZoneStatus zoneStatus;
      string errorMessage;
      XieneStatus xieneStatus = default(XieneStatus);
      OperatingPropertyStatus operatingPropertyStatus;
      FlagStatus propFlags = default(FlagStatus);

      try
      {
        //Zonen
        if (_connected)
        {
          _rapix.Zone_GetStatus(
            out sRaw_Send, out sRaw_Response, -1 /*-1 entspricht allen Zonen  ID*/, out zoneStatus, false, out errorMessage);

          PrintSendZoneResponse(sRaw_Send, sRaw_Response, null);

          //Szenen
          _rapix.Xiene_GetStatus(
            out sRaw_Send, out sRaw_Response, -1 /*-1 entspricht allen ID*/, out xieneStatus, false, out errorMessage);

          PrintSendSceneResponse(sRaw_Send, sRaw_Response, null);

          //Props
          _rapix.OperatingProperties_GetStatus(
          out sRaw_Send, out sRaw_Response, -1,
          out operatingPropertyStatus, false, out errorMessage);

          _rapix.Flags_GetStatus(
              out sRaw_Send, out sRaw_Response, -1, -1, //-1 alle
              out propFlags, false, out errorMessage);
        }


      }
      catch
      {
        // Exception bei zone reply
      }
    }

    /// <summary>
    /// Not gated by _driverEnabled, since it is the switch itself, and PropertyEnableDriver is not
    /// changed here. True starts InitRapix on a task without resending fade times; false starts
    /// CleanUp on a task and reports a lost connection at once. Non-bool values are ignored.
    /// </summary>
    private void SPHandler_DriverOnOff(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      try
      {
        if (SydefenValueChecker.IsBoolean(value))
        {
          _driverEnabled = SydefenValueConverter.ConvertToBooleanDotNetType(value);

          if (_driverEnabled == true)
          {
            Task.Factory.StartNew(() => InitRapix());
          }
          else
          {
            Task.Factory.StartNew(() => CleanUp());

            // Sent right away, without waiting for CleanUp to finish closing the device.
            _spOutConnectionState.SendValue(false);
          }
        }
      }
      catch
      {
      }
    }

		#endregion

		#region RuntimeValues

		
    /// <summary>
    /// Clears and rebuilds all eight lookups from the current lists; only DALI and scene channels
    /// enter the zone and scene maps. A duplicate name or number keeps the first channel found, and
    /// IDs are stored as strings for the list indexers.
    /// </summary>
    private void FillChannelMap()
    {
      _channelMapZoneNameToId.Clear();
      _channelMapZoneNumberToId.Clear();
      _channelMapSceneNameToId.Clear();
      _channelMapSceneNumberToId.Clear();

      foreach (RapixChannel channel in this.PropertyChannels.Values)
      {
        if (channel.RapixType == ChannelType.DALI)
        {
          if (!_channelMapZoneNameToId.ContainsKey(channel.Name))
          {
            _channelMapZoneNameToId.Add(channel.Name, channel.ID.ToString());
          }
          if (!_channelMapZoneNumberToId.ContainsKey(channel.RapixNumber))
          {
            _channelMapZoneNumberToId.Add(channel.RapixNumber, channel.ID.ToString());
          }
        }
        else if (channel.RapixType == ChannelType.Scene)
        {
          if (!_channelMapSceneNameToId.ContainsKey(channel.Name))
          {
            _channelMapSceneNameToId.Add(channel.Name, channel.ID.ToString());
          }
          if (!_channelMapSceneNumberToId.ContainsKey(channel.RapixNumber))
          {
            _channelMapSceneNumberToId.Add(channel.RapixNumber, channel.ID.ToString());
          }
        }
      }

      _channelMapPropertySpNameToId.Clear();
      _channelMapPropertyNumberToId.Clear();

      foreach (RapixPropertyChannel channel in this.PropertyOperatingProperties.Values)
      {
        string spName = HelperFunctions.GetSpNameFromPropertyChannelName(channel);

        if (!_channelMapPropertySpNameToId.ContainsKey(spName))
        {
          _channelMapPropertySpNameToId.Add(spName, channel.ID.ToString());
        }
        if (!_channelMapPropertyNumberToId.ContainsKey(channel.PropertyId))
        {
          _channelMapPropertyNumberToId.Add(channel.PropertyId, channel.ID.ToString());
        }
      }

      _channelMapFlagSpNameToId.Clear();
      _channelMapFlagNumberToId.Clear();

      foreach (RapixFlagChannel channel in this.PropertyFlags.Values)
      {
        string spName = HelperFunctions.GetSpNameFromFlagChannelName(channel);

        if (!_channelMapFlagSpNameToId.ContainsKey(spName))
        {
          _channelMapFlagSpNameToId.Add(spName, channel.ID.ToString());
        }
        // Creates the inner dictionary for a new group before adding the flag, so flags from
        // several channels share one group entry.
        if (!_channelMapFlagNumberToId.ContainsKey(channel.GroupId))
        {
          _channelMapFlagNumberToId.Add(channel.GroupId, new Dictionary<int, string>());
        }
        if (!_channelMapFlagNumberToId[channel.GroupId].ContainsKey(channel.FlagId))
        {
          _channelMapFlagNumberToId[channel.GroupId].Add(channel.FlagId, channel.ID.ToString());
        }
      }
    }

    /// <summary>
    /// Copies the whole fade time map into a serializable list and stores it under "RTDB_FadeTimes"
    /// each time one entry changes.
    /// </summary>
    private void RuntimeValue_Store()
    {
      SerializableIntUInt16KeyValuePairList tmpLst = new SerializableIntUInt16KeyValuePairList();

      foreach (KeyValuePair<int, ushort> kvp in _FadeTime)
      {
        tmpLst.Add(new SerializableKeyValuePairs.SerializableIntUInt16KeyValuePair(kvp));
      }

      this.SetRTValue("RTDB_FadeTimes", tmpLst);
    }

    private void RuntimeValue_Load()
    {
      SerializableIntUInt16KeyValuePairList tmpLst = new SerializableIntUInt16KeyValuePairList();
      // A null result means nothing is stored yet; the map is then kept as it is and AfterLoad
      // fills in defaults.
      tmpLst = (SerializableIntUInt16KeyValuePairList)this.GetRTValue("RTDB_FadeTimes");

      if (tmpLst != null)
      {
        _FadeTime.Clear();
        foreach (SerializableKeyValuePairs.SerializableIntUInt16KeyValuePair kvp in tmpLst)
        {
          _FadeTime.Add(kvp.Key, kvp.Value);
        }
      }
    }
    #endregion

    /// <summary>
    /// Marks this component as a connection component to the framework.
    /// </summary>
    public override bool IsConnection()
    {
      return true;
    }
  }
}
