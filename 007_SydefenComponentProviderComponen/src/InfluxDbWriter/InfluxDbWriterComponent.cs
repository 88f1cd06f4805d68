/*
 * Forwards values that arrive on shared properties to an InfluxDB database as line-protocol text.
 * InitStaticProperties registers the configuration properties and the fixed shared properties,
 * InitDynamicProperties adds one receiving shared property per configured channel, and AfterLoad
 * maps each channel to its shared property ID. SPInChannelReceived and
 * SpDriverConnectRecievedHandler drop values unless the driver flag is on and the writer reports
 * DbOk, then format one line and queue it with AddData. TurnOn creates the writer,
 * SendValuesAfterAllComponentsAreTurnedOn or an on/off signal initializes it, and its result
 * events drive the debug and health outputs.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.InfluxDbWriter;
using Sydefen.Res;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.InfluxDB;
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Sydefen.ComponentProvider.Components.InfluxDbWriter
{
    public class InfluxDbWriterComponent : SydefenComponent
    {
        /// <summary>
        /// Output shared properties are kept in fields so that later handlers can send values
        /// through them.
        /// </summary>
        private SharedProperty _SpDebugOutput;
        private SharedProperty _SpDriverState;
        private SharedProperty _SpDbHealthState;
        /// <summary>
        /// Runtime gate checked by both receive handlers. AfterLoad and TriggerDriverOnOff copy it
        /// from DriverOnOff, but SpDriverOnOffRecieved sets only this flag, so it can differ from
        /// the persisted DriverOnOff property.
        /// </summary>
        public bool _DriverOn;
        /// <summary>
        /// Stays null until TurnOn runs InitInfluxDbWriter; handlers that touch it earlier fail
        /// inside their try blocks and only trace the error.
        /// </summary>
        private InfluxDataWriter dataWriter;
        /// <summary>
        /// Url of the Influxdb instance
        /// </summary>
        public string Url
        {
            // Each accessor reads or writes the base property store by a string key that must
            // match the name registered in InitStaticProperties.
            get { return (string)GetValue("Url"); }
            set { SetValue("Url", value); }
        }
        /// <summary>
        /// Bucket where the Data will be stored
        /// </summary>
        public string BucketName
        {
            get { return (string)GetValue("BucketName"); }
            set { SetValue("BucketName", value); }
        }
        /// <summary>
        /// Organization 
        /// </summary>
        public string OrgId
        {
            get { return (string)GetValue("OrgId"); }
            set { SetValue("OrgId", value); }
        }
        /// <summary>
        /// Authentification Token for this channel
        /// </summary>
        public string AuthToken
        {
            get { return (string)GetValue("AuthToken"); }
            set { SetValue("AuthToken", value); }
        }

        public bool DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        public InfluxDbWriterChannelList Channels
        {           
            get { return (InfluxDbWriterChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // The names registered here are the keys used by the property accessors and by the
            // TriggerValue switch; each entry also sets the type and the default value.
            AddProperty("Channels", typeof(InfluxDbWriterChannelList), 0, new InfluxDbWriterChannelList());
            AddProperty("Url", typeof(string), 0, String.Empty);
            AddProperty("BucketName", typeof(string), 0, String.Empty);
            AddProperty("OrgId", typeof(string), 0, String.Empty);
            AddProperty("AuthToken", typeof(string), 0, String.Empty);
            AddProperty("DriverOnOff", typeof(bool), 0, false);

            // Registered with a handler, so values sent to this shared property arrive in
            // SpDriverConnectRecievedHandler.
            SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "SpDriverConnect", new Type[] { typeof(DriverConnectNetPacket) }, SpDriverConnectRecievedHandler);
            _SpDebugOutput = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "Debug", typeof(object));
            _SpDriverState = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "DriverState", typeof(bool));
            _SpDbHealthState = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "DbHealthStatus", typeof(bool));
            // The on/off shared property switches the writer at runtime through
            // SpDriverOnOffRecieved.
            SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "SpDriverOnOff", new Type[] { typeof(bool) }, SpDriverOnOffRecieved);
        }
        public override void AfterLoad()
        {
            base.AfterLoad();

            // Matches each channel to its shared property by the channel's Name. A channel without
            // a match keeps the SPID it already had, and SPInChannelReceived cannot find it unless
            // that SPID is correct.
            foreach (InfluxDbWriterChannel channel in Channels.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }                
            }

            
            // Copies the persisted switch into the runtime gate, so a loaded configuration takes
            // effect without an on/off signal.
            _DriverOn = DriverOnOff;
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // Every channel gets its own shared property, but all of them share
            // SPInChannelReceived, which tells channels apart by SPID.
            foreach (InfluxDbWriterChannel channel in Channels.Values)
            {
                SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID),
                                  channel.GetName(), channel.GetTypeSending(),
                                  channel.GetTypeReceiving(),
                                  SPInChannelReceived);
            }            
        }

        /// <summary>
        /// Method will be called, if a shared gets a new value
        /// </summary>
        /// <param name="value">New value of the shared property</param>
        /// <param name="TimeStamp">TimeStamp of the received value in utc format</param>
        /// <param name="sp">Internal Shared Property</param>
        private void SPInChannelReceived(Object value, DateTime TimeStamp, SharedProperty sp)
        {
            try
            {
                // Values are dropped silently while the driver is off or the database is not
                // reported OK. They are not buffered for later.
                if (!_DriverOn)
                {
                    return;
                }

                if (!dataWriter.DbOk) 
                { 
                    return; 
                }

                InfluxDbWriterChannel channel = null;

                //find corresponding channel
                foreach (InfluxDbWriterChannel sChannel in Channels.Values)
                {
                    if (sChannel.SPID == sp.SPID)
                    {
                        channel = sChannel;
                        
                    }
                }

                if (channel == null)
                {
                    //no such channel
                    return;
                }

                string lineProtocol = string.Empty;
                // The numeric test runs before the boolean test, so a value the checker counts as
                // numeric always takes the double path. Example: value 21.5 with Factor 2 is
                // written as 43.
                if (SydefenValueChecker.IsNumeric(value))
                {                    
                    double val = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    lineProtocol = GetLineProtocolDouble(channel, val * channel.Factor);
                }
                else if (SydefenValueChecker.IsBoolean(value))
                {
                    bool val = Convert.ToBoolean(value);
                    lineProtocol = GetLineProtocolBoolean(channel, val);
                }
                else
                {
                    // Any other value is written as a string field. A null value throws here and
                    // is only traced.
                    lineProtocol = GetLineProtocolStringValue(channel, value.ToString());
                }

                // The formatters return an empty string when they catch an error, and that case is
                // skipped here.
                if (!string.IsNullOrEmpty(lineProtocol))
                {
                    dataWriter.AddData(lineProtocol);
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Parses the value's string form with NumberStyles.Any and the invariant culture. Null
        /// converts to an empty string and yields false.
        /// </summary>
        public static bool IsNumeric(Object Expression)
        {
            // Variable to collect the Return value of the TryParse method.
            bool isNum;

            // Define variable to collect out parameter of the TryParse method. If the conversion fails, the out parameter is zero.
            double retNum;

            // The TryParse method converts a string in a specified style and culture-specific format to its double-precision floating point number equivalent.
            // The TryParse method does not generate an exception if the conversion fails. If the conversion passes, True is returned. If it does not, False is returned.
            isNum = Double.TryParse(Convert.ToString(Expression), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out retNum);
            return isNum;
        }

        /// <summary>
        /// Get Line Protocol from DriverConnectNetPacket
        /// </summary>
        /// <param name="dcnp"></param>
        /// <returns>Line Protocol</returns>
        private string GetLineProtocol(DriverConnectNetPacket dcnp)
        {
            // Builds a line with no tags and a single field named Value. The measurement name is
            // component name, AutoIncrementID and packet name joined by hyphens, with all
            // whitespace removed. Example: "Pump A", 3, "Speed", 1.5 gives "PumpA-3-Speed
            // Value=1.5".
            string lineProtocol = string.Empty;
            if ((dcnp != null) && (dcnp.Value != null))
            {
                StringBuilder sb = new StringBuilder();

                object value = null;
                value = SydefenValueConverter.ConvertToNumericDotNetType(dcnp.Value);

                //value is not a number
                if (value == null)
                {
                    // Non-numeric values become a quoted, escaped string field.
                    value = string.Format("\"{0}\"", EscapeStringField(SydefenValueConverter.ConvertToStringDotNetType(dcnp.Value)));
                }
                else
                {
                    // ToString follows the current culture, so a comma decimal separator is turned
                    // into a dot. Example: "1,5" becomes "1.5".
                    value = value.ToString().Replace(",", ".");
                }

                sb.Append(ReplaceWhitespaces(string.Format("{0}-{1}-{2}",
                        dcnp.ComponentName,
                        AutoIncrementID,
                        dcnp.Name)));

                sb.Append(" ");

                sb.Append(string.Format("Value={0}",
                     value));

                lineProtocol = sb.ToString();
            }
            return lineProtocol;
        }

        /// <summary>
        /// Get Line Protocol from string value
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="value"></param>
        /// <returns>Line Protocol</returns>
        private string GetLineProtocolStringValue(InfluxDbWriterChannel channel, string value)
        {
            string lineProtocol = string.Empty;
            // The value is escaped and wrapped in double quotes, which line protocol requires for
            // string fields.
            string val = "\"" + EscapeStringField(value) + "\"";
            

            try
            {
                // TagList entries are separated by ';'. Each entry is appended verbatim after
                // whitespace removal, so it must already have key=value form. Example: Measurement
                // "tank level", TagList "site=north;unit=2", FieldName "level", value ok gives
                // tanklevel,site=north,unit=2 level="ok".
                bool hasTagList = !string.IsNullOrEmpty(channel.TagList);
                Array tagListArray = null;

                if (hasTagList)
                {
                    tagListArray = channel.TagList.Split(';');
                }

                StringBuilder sb = new StringBuilder();

                sb.Append(ReplaceWhitespaces(channel.Measurement));

                if (hasTagList && tagListArray != null)
                {
                    sb.Append(",");
                    foreach (string tag in tagListArray)
                    {
                        string sTag = ReplaceWhitespaces(tag);
                        sb.Append(sTag);
                        sb.Append(",");
                    }
                    // Removes the comma added after the last tag.
                    sb.Remove(sb.Length - 1, 1);

                }

                sb.Append(" ");

                // FieldName is appended as it is. Unlike the measurement and the tags, its
                // whitespace is not removed.
                sb.Append(channel.FieldName);
                sb.Append("=");
                sb.Append(val);

                lineProtocol = sb.ToString(); ;

            }
            catch (Exception ex)
            {
                // On error the method returns the empty string, which the caller treats as nothing
                // to write.
                SimpleTrace.DebugError(ex.ToString());
            }

            return lineProtocol;
        }

        /// <summary>
        /// Get Line Protocol from boolean 
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="value"></param>
        /// <returns>Line Protocol</returns>
        private string GetLineProtocolBoolean(InfluxDbWriterChannel channel, bool value)
        {
            string lineProtocol = string.Empty;
         
            // Lowercase true or false is the line-protocol form of a boolean field.
            string val = value == true ? "true" : "false";

            try
            {
                // Measurement and tags are assembled the same way as in
                // GetLineProtocolStringValue; only the field value differs.
                bool hasTagList = !string.IsNullOrEmpty(channel.TagList);
                Array tagListArray = null;

                if (hasTagList)
                {
                    tagListArray = channel.TagList.Split(';');
                }

                StringBuilder sb = new StringBuilder();

                sb.Append(ReplaceWhitespaces(channel.Measurement));

                if (hasTagList && tagListArray != null)
                {
                    sb.Append(",");
                    foreach (string tag in tagListArray)
                    {
                        string sTag = ReplaceWhitespaces(tag);
                        sb.Append(sTag);
                        sb.Append(",");
                    }
                    sb.Remove(sb.Length - 1, 1);

                }

                sb.Append(" ");

                sb.Append(channel.FieldName);
                sb.Append("=");
                sb.Append(val);

                lineProtocol = sb.ToString(); ;

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return lineProtocol;
        }

        /// <summary>
        /// Get Line Protocol from double
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="value"></param>
        /// <returns>Line Protocol</returns>
        private string GetLineProtocolDouble(InfluxDbWriterChannel channel, double value)
        {
            string lineProtocol = string.Empty;

            try
            {
                // Same measurement and tag assembly as the string and boolean variants.
                bool hasTagList = !string.IsNullOrEmpty(channel.TagList);
                Array tagListArray = null;

                if (hasTagList)
                {
                    tagListArray = channel.TagList.Split(';');
                }

                StringBuilder sb = new StringBuilder();

                sb.Append(ReplaceWhitespaces(channel.Measurement));

                if (hasTagList && tagListArray != null)
                {
                    sb.Append(",");
                    foreach (string tag in tagListArray)
                    {
                        string sTag = ReplaceWhitespaces(tag);
                        sb.Append(sTag);
                        sb.Append(",");
                    }
                    sb.Remove(sb.Length - 1, 1);

                }

                sb.Append(" ");

                sb.Append(channel.FieldName);
                sb.Append("=");
                // The invariant culture always gives a dot decimal separator. With no integer
                // suffix, the value is written as a float field, so 43 goes out as "43".
                sb.Append(value.ToString(CultureInfo.InvariantCulture));

                lineProtocol = sb.ToString(); ;

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return lineProtocol;
        }

        /// <summary>
        /// Replace whitespaces with empty character
        /// </summary>
        /// <param name="s"></param>
        /// <returns>string without whitespaces</returns>
        public string ReplaceWhitespaces(string s)
        {
            // Removes every character that Char.IsWhiteSpace accepts, including tabs and line
            // breaks. A null argument throws, which the callers' try blocks catch.
            return new string(s.ToCharArray()
                              .Where(c => !Char.IsWhiteSpace(c))
                              .ToArray());
        }

        private static string EscapeStringField(string s)
        {
            if (s == null)
            {
                return s;
            }
            // Backslashes are doubled before quotes are escaped, so the backslashes added for
            // quotes are not doubled again. Example: a"b\ becomes a\"b\\.
            return s.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// Method will be called, if a shared gets a new value
        /// </summary>
        /// <param name="value">New value of the shared property</param>
        /// <param name="TimeStamp">TimeStamp of the received value in utc format</param>
        /// <param name="sp">Internal Shared Property</param>
        private void SpDriverOnOffRecieved(Object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                // Only the runtime flag changes here; the persisted DriverOnOff property keeps its
                // value.
                _DriverOn = SydefenValueConverter.ConvertToBooleanDotNetType(value); 

                if (_DriverOn)
                {
                    dataWriter.Initialize(Url, AuthToken, BucketName, OrgId, 1000);
                }
                else
                {
                    // Turning off publishes health as false before deinitializing, because no
                    // further health-check results would clear a stale passing state.
                    currentDbHealthState = false;
                    _SpDbHealthState.SendValue(currentDbHealthState);
                    dataWriter.DeInitialize();
                }
                // The resulting driver state is echoed whether the driver was switched on or off.
                _SpDriverState.SendValue(_DriverOn);

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Method will be called, if the shared property gets a new value
        /// </summary>
        /// <param name="value">New value of the shared property</param>
        /// <param name="TimeStamp">TimeStamp of the received value in utc format</param>
        /// <param name="sp">Internal Shared Property</param>
        private void SpDriverConnectRecievedHandler(Object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                if (!_DriverOn)
                {
                    return;
                }
                if (!dataWriter.DbOk)
                {
                    return;
                }

                // Values that are not connect packets, or packets with a null Value, are ignored.
                DriverConnectNetPacket dcnp = value as DriverConnectNetPacket;

                if ((dcnp != null) && (dcnp.Value != null))
                {
                    string lineProtocol = GetLineProtocol(dcnp);
                    // No empty check is needed here, because GetLineProtocol returns an empty
                    // string only in the null cases already excluded above.
                    dataWriter.AddData(lineProtocol);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        public override void TurnOn()
        {
            base.TurnOn();
            // Each TurnOn creates a new writer instance; it is not initialized until DriverOnOff
            // or an on/off signal asks for it.
            InitInfluxDbWriter();
        }

        public override void TurnOff()
        {
            base.TurnOff();
            // The writer is disposed but the reference is kept, so later calls reach the disposed
            // instance until the next TurnOn.
            dataWriter.Dispose();
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            // Publishes the last known health state, which stays false until a health check
            // passes.
            _SpDbHealthState.SendValue(currentDbHealthState);
            
            // The persisted DriverOnOff decides here, not the runtime flag _DriverOn.
            if (DriverOnOff)
            {
                dataWriter.Initialize(Url, AuthToken, BucketName, OrgId, 1000);
            }
            _SpDriverState.SendValue(DriverOnOff);
        }

        public override void SimulationOff()
        {
            base.SimulationOff();
            // Health is reset and published as false after the writer is deinitialized.
            dataWriter.DeInitialize();
            currentDbHealthState = false;
            _SpDbHealthState.SendValue(currentDbHealthState);
        }

        private void InitInfluxDbWriter()
        {
            try
            {
                dataWriter = new InfluxDataWriter();

                // Removing the handler before adding it keeps it from being attached twice.
                dataWriter.ResultEvent -= new DebugOutput(DataWriter_ResultEvent);
                dataWriter.ResultEvent += new DebugOutput(DataWriter_ResultEvent);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Last health state that was published. It starts false and changes only in
        /// DataWriter_ResultEvent, SpDriverOnOffRecieved and SimulationOff.
        /// </summary>
        private bool currentDbHealthState = false;

        private void DataWriter_ResultEvent(string Result)
        {
            try
            {
                // Health-check results are recognized by their text and count as passing when they
                // contain "pass". Health and debug output are sent only when the state changes, so
                // two passing checks in a row publish once. All other results always go to the
                // debug output.
                if (Result.Contains("Health check"))
                {
                    var state = Result.Contains("pass");
                    if (state != currentDbHealthState)
                    {
                        _SpDbHealthState.SendValue(state);
                        _SpDebugOutput.SendValue(Result);
                        currentDbHealthState = state;
                    }
                }
                else
                {
                    _SpDebugOutput.SendValue(Result);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }    
        }

        public override void Dispose()
        {
            base.Dispose();
            if (dataWriter != null)
            {
                // The handler is detached before disposal so that a late result event cannot reach
                // this component.
                dataWriter.ResultEvent -= new DebugOutput(DataWriter_ResultEvent);
                dataWriter.Dispose();
            }
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class handles the property first, then the switch runs the matching handler
            // for this component.
            bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            try
            {
                switch (sInternalPropertyName)
                {
                    case "Url":
                        TriggerUrlValue(value, ref errorMessage);
                        break;
                    case "BucketName":
                        TriggerBucketNameValue(value, ref errorMessage);
                        break;
                    case "OrgId":
                        TriggerOrgIdValue(value, ref errorMessage);
                        break;
                    case "AuthToken":
                        TriggerAuthToken(value, ref errorMessage);
                        break;
                    case "Channels":
                        retVal = TriggerChannelsValue(value, ref errorMessage);
                        break;
                    case "DriverOnOff":
                        retVal = TriggerDriverOnOff(value, ref errorMessage);
                        break;

                    default:
                        break;
                }

                // Once the switch finishes without throwing, success is reported, so the return
                // values of TriggerChannelsValue and TriggerDriverOnOff do not reach the caller;
                // their errors show only in errorMessage.
                retVal = true;
            }
            catch (Exception ex)
            {
                retVal = false;
                errorMessage = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }

            return retVal;
        }

        private bool TriggerDriverOnOff(object value, ref string errMsg)
        {
            bool retVal = true;
            try
            {

                // The direct cast throws for any value that is not a boxed bool, such as the
                // string "true"; the exception is caught and reported through errMsg. Initialize
                // is not called here.
                DriverOnOff = (bool)value;
                _DriverOn = DriverOnOff;
          
               
            }
            catch (Exception ex)
            {
                retVal = false;
                errMsg = ex.Message;
                SimpleTrace.DebugError(ex.ToString());
            }
            return retVal;
        }

        private bool TriggerAuthToken(object value, ref string errMsg)
        {
            bool retVal = true;
            try
            {

                // A null value throws here and is caught. An empty token is ignored and the
                // previous one is kept. Otherwise the writer is disposed and gets the new token,
                // without a call to Initialize.
                string token = value.ToString();

                if (!string.IsNullOrEmpty(token))
                {
                    AuthToken = token;
                    dataWriter.Dispose();
                    dataWriter.Token = AuthToken;
                    
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                errMsg = ex.Message;
                SimpleTrace.DebugError(ex.ToString());
            }
            return retVal;
        }

        private bool TriggerOrgIdValue(object value, ref string errMsg)
        {
            bool retVal = true;
            try
            {

                // Same pattern as TriggerAuthToken: empty values are ignored, and otherwise the
                // writer is disposed and then given the new organization.
                string orgid = value.ToString();

                if (!string.IsNullOrEmpty(orgid))
                {
                    OrgId = orgid;
                    dataWriter.Dispose();
                    dataWriter.OrgId = OrgId;
                    
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                errMsg = ex.Message;
                SimpleTrace.DebugError(ex.ToString());
            }
            return retVal;
        }

        private bool TriggerBucketNameValue(object value, ref string errMsg)
        {
            bool retVal = true;
            try
            {

                // Same pattern as TriggerAuthToken: empty values are ignored, and otherwise the
                // writer is disposed and then given the new bucket.
                string bucketName = value.ToString();
                
                if (!string.IsNullOrEmpty(bucketName))
                {
                    BucketName = bucketName;
                    dataWriter.Dispose();
                    dataWriter.BucketName = BucketName;
                   
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                errMsg = ex.Message;
                SimpleTrace.DebugError(ex.ToString());
            }
            return retVal;
        }

        private bool TriggerUrlValue(object value, ref string errMsg)
        {
            bool retVal = true;
            try
            {

                string url = value.ToString();
                Url = url.ToLower().StartsWith(@"http://") || url.ToLower().StartsWith(@"https://") ? url : @"http://" + url;

                dataWriter.Dispose();
                //set url
                dataWriter.Url = Url;

            }
            catch (Exception ex)
            {
                retVal = false;
                errMsg = ex.Message;
                SimpleTrace.DebugError(ex.ToString());
            }
            return retVal;
        }

        private bool TriggerChannelsValue(object value, ref string errMsg)
        {
            bool retVal = true;
            try
            {
                // Reconciling the new channel list with the current Channels and SharedProperties
                // is left to the trimmer, which receives SPInChannelReceived as the handler for
                // channel shared properties. Errors are only traced, and the method still returns
                // true.
                SharedPropertyCandidateListTrimmer.Trim(new GetComponentIDDelegate(GetID),
                                   new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPInChannelReceived),
                                   null,
                                   SharedProperties,
                                   (InfluxDbWriterChannelList)value,
                                   Channels,
                                   ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return retVal;
        }

    }
}
