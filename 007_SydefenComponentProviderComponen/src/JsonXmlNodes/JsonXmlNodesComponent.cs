/*
 * Bridges a JSON, JSONP or XML source to shared properties: each configured channel maps a tree
 * path in the parsed response to one dynamic shared property. Values come from a local file, an
 * HTTP request built from the channel list settings, or text pushed into the TextInput property.
 * Every update goes through UpdateData, which runs a single pass: fetch, convert to JSON, parse
 * into a tree, flatten to a path-to-value map, then send each changed channel value. Triggers come
 * from the Update and CyclicUpdate inputs or from a self-restarting System.Timers.Timer, so
 * updates can run on timer threads. UpdateDelay and AutoStart are persisted through the runtime
 * config store and reapplied at start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Conversion;
using System.Xml;
using System.IO;
using Sydefen.Utils.NetworkAndWebClasses;
using System.Threading;
using Sydefen.Definitions.ProcessData;
using Sydefen.Definitions.IDs;
using Newtonsoft.Json;
using Sydefen.Utils.JsonTools;
using Sydefen.Definitions.JsonXmlNodes;
using System.Timers;
using Sydefen.Definitions.ChannelProtocolGateway;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Common;
using System.Windows.Forms;

namespace Sydefen.ComponentProvider.Components.JsonXmlNodes
{
    public class JsonXmlNodesComponent : SydefenComponent, IDataConfigAccess
    {

        /// <summary>
        /// Serialises SetDynamicSharedProperties, so two channel-list updates cannot interleave
        /// their trimming and field copying.
        /// </summary>
        object lockOutputList = new object();

        #region Properties

        public JsonXmlNodesChannelList _Property_Channels
        {
            get { return (JsonXmlNodesChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        public Int32 _Property_UpdateDelay
        {
            get { return (Int32)GetValue("UpdateDelay"); }
            set { SetValue("UpdateDelay", value); }
        }

        public bool _Property_AutoStart
        {
            get { return (bool)GetValue("AutoStart"); }
            set { SetValue("AutoStart", value); }
        }

        #endregion

        #region InitStaticProperties

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Only Channels notifies after its value is applied, which routes channel edits
            // through TriggerChannels and on into the shared-property rebuild.
            AddProperty("Channels", typeof(JsonXmlNodesChannelList), (ushort)(PropertyAttributes._UsePersistentStore | PropertyAttributes._NotifyAfterValueIsApplied), new JsonXmlNodesChannelList());
            // Delay in seconds between cyclic updates; StartUpdateTimer multiplies it by 1000, so
            // the default 60 gives a 60000 ms interval.
            AddProperty("UpdateDelay", typeof(Int32), (ushort)PropertyAttributes._UsePersistentStore, 60);
            AddProperty("AutoStart", typeof(bool), (ushort)PropertyAttributes._UsePersistentStore, false);

            // The four properties registered here only report state to the outside; none has a
            // receive handler.
            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            _SPOutLastResponse = SharedProperties.AddSharedProperty(GetID, "LastResponse", typeof(string), null, true);
            _SPOutLastUpdate = SharedProperties.AddSharedProperty(GetID, "LastUpdate", typeof(DateTime), null, true);
            _SPOutUpdateInProgress = SharedProperties.AddSharedProperty(GetID, "UpdateInProgress", typeof(bool), null, true);

            // The input properties below each register a handler that runs when the communication
            // framework delivers a value; CyclicUpdate and CyclicUpdateInterval are also written
            // back by InitJsonXmlNodes.
            _SPInOutCyclicUpdate = SharedProperties.AddSharedProperty(GetID, "CyclicUpdate", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CyclicUpdate), null, true);
            _SPInOutUpdateInterval = SharedProperties.AddSharedProperty(GetID, "CyclicUpdateInterval", typeof(UInt16), new Type[] { typeof(UInt16), typeof(DataPointValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CyclicUpdateInterval), null, true);
            _SPInUpdateTrigger = SharedProperties.AddSharedProperty(GetID, "Update", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_UpdateTrigger), null, true);
            _SPInTextInput = SharedProperties.AddSharedProperty(GetID, "TextInput", new Type[] { typeof(string) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_TextInput), null, true);
        }

        #endregion

        #region Property triggers

        /// <summary>
        /// The base class gets the first chance at every property; the three local names are
        /// handled only when the base returns false, and any other name keeps the base result.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool res = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (res == false)
            {
                switch (sInternalPropertyName)
                {
                    case "Channels": res = TriggerChannels(value, ref errorMessage); break;
                    case "UpdateDelay": res = TriggerUpdateInterval(value, ref errorMessage); break;
                    case "AutoStart": res = TriggerAutoStart(value, ref errorMessage); break;
                }
            }

            return res;
        }

        /// <summary>
        /// A value that is not a JsonXmlNodesChannelList makes the cast throw, which is logged and
        /// reported through ErrorMessage with a false result.
        /// </summary>
        public bool TriggerChannels(Object Value, ref string ErrorMessage)
        {
            bool bRes = false;

            try
            {
                JsonXmlNodesChannelList list = (JsonXmlNodesChannelList)Value;
                bRes = SetDynamicSharedProperties(list);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRes;
        }

        public bool TriggerAutoStart(Object Value, ref string ErrorMessage)
        {
            bool bRes = false;

            try
            {
                _Property_AutoStart = (bool)Value;
                ConfigValuesStore("AutoStart", _Property_AutoStart);
                bRes = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRes;
        }

        /// <summary>
        /// A null value falls back to the 60 second default; any non-Int32 value throws on the cast
        /// and returns false.
        /// </summary>
        public bool TriggerUpdateInterval(Object Value, ref string ErrorMessage)
        {
            bool bRes = false;

            try
            {
                if (Value == null)
                {
                    _Property_UpdateDelay = 60;
                }
                else
                {
                    _Property_UpdateDelay = (Int32)Value;
                }
                ConfigValuesStore("UpdateDelay", _Property_UpdateDelay);
                bRes = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRes;
        }

        #endregion

        #region Other component process code


        /// <summary>
        /// Works on the existing channel list object in place, so code holding _Property_Channels
        /// sees the new request settings without a SetValue call.
        /// </summary>
        private bool SetDynamicSharedProperties(JsonXmlNodesChannelList newList)
        {
            bool bRes = true;

            try
            {
                lock (lockOutputList)
                {
                    // The trimmer receives both the incoming and the current list together with
                    // the shared property collection, so it can reconcile the dynamic properties
                    // before the settings are copied.
                    JsonXmlNodesChannelSharedPropertyCandidateListTrimmer.Trim(
                        GetID, this.SharedProperties, newList, _Property_Channels, 
                        ComponentCommunicationFacade.Singleton);

                    // Each request setting is copied field by field; a new field added to
                    // JsonXmlNodesChannelList has to be added here too, or it is lost after a
                    // configuration change.
                    _Property_Channels.Url = newList.Url;
                    _Property_Channels.Timeout = newList.Timeout;
                    _Property_Channels.Type = newList.Type;
                    _Property_Channels.RequestType = newList.RequestType;
                    _Property_Channels.Body = newList.Body;
                    _Property_Channels.Headers = newList.Headers;
                    _Property_Channels.Cookies = newList.Cookies;
                    _Property_Channels.LastRequestResponse = newList.LastRequestResponse;
                    _Property_Channels.Format = newList.Format;
                    _Property_Channels.Authentication = newList.Authentication;
                    _Property_Channels.User = newList.User;
                    _Property_Channels.Password = newList.Password;
                    
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bRes = false;
            }

            return bRes;
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            // Relinks each channel to its shared property by name after loading, so channel.SPID
            // matches the property registered in InitDynamicProperties; a channel without a
            // matching property keeps its old SPID.
            foreach (JsonXmlNodesChannel channel in _Property_Channels.Values)
            {
                SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            foreach (JsonXmlNodesChannel channel in _Property_Channels.Values)
            {
                // Resetting clears each channel's stored value, so the first update after start
                // counts every value as changed and sends it.
                channel.Reset();
            }
            // Runs on a background task so the first request, which may wait for its timeout, does
            // not block the start sequence.
            System.Threading.Tasks.Task.Factory.StartNew(() => InitJsonXmlNodes());
        }

        #endregion

        #region Default rucntion code

        /// <summary>
        /// Loads the persisted delay and AutoStart before the channel properties are created;
        /// ConfigValuesLoad reads through _RTConfigValues without a null check, so the config store
        /// must be connected first.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // Load and set all config values
            LoadConfigValues();

            // One shared property is registered per channel, named after the channel and typed by
            // its sending type; UpdateData later finds it by that same name.
            foreach (JsonXmlNodesChannel channel in _Property_Channels.Values)
            {
                SharedProperties.AddSharedProperty(
                            GetID,
                            channel.Name,
                            channel.GetTypeSending(),
                            null, // DataPointTypeList structure for received data and response
                            null);
            }
        }

        public override void TurnOn()
        {
            base.TurnOn();
        }

        public override void SimulationOff()
        {
            StopUpdateTimer();
            base.SimulationOff();
        }

        public override void Dispose()
        {
            StopUpdateTimer();

            base.Dispose();
        }

        /// <summary>
        /// Liefert zusätzliche Infos zu einem Shared Property für das Visustudio
        /// </summary>
        public override void GetAdditionalInfo(string spName, Sydefen.Definitions.Info.SharedPropertyInfo spinf)
        {
            // Static properties keep their given display name, while dynamic ones get a name
            // derived from the internal name, for example "a\b" becomes "a#b".
            if (String.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (!spinf.IsStatic)
            {
                spinf.DisplayName = spName.Replace("\\", "#");
            }
            if (sp != null && !String.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override Sydefen.Definitions.Info.ConnectionComponentInfo GetConnectionDatapoints(Lazy<Sydefen.Definitions.Info.SharedPropertyInfoList> lst)
        {
            return JsonXmlNodesConnectionComponentInfoCreator.Create(this, lst);
        }

        #endregion

        #region SharedProperties
        private SharedProperty _SPOutDebug;
        private SharedProperty _SPOutLastResponse;
        private SharedProperty _SPOutLastUpdate;
        private SharedProperty _SPOutUpdateInProgress;

        private SharedProperty _SPInOutCyclicUpdate;
        private SharedProperty _SPInOutUpdateInterval;
        private SharedProperty _SPInUpdateTrigger;
        private SharedProperty _SPInTextInput;

        /// <summary>
        /// Switching cyclic update on also stores it as AutoStart, so the choice survives a
        /// restart.
        /// </summary>
        private void SPHandler_CyclicUpdate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    _Property_AutoStart = _CyclicUpdate;
                    ConfigValuesStore("AutoStart", _CyclicUpdate);
                    // On true, one update runs at once on the handler's thread and then the timer
                    // is started; on false, the timer is stopped and disposed.
                    if (_CyclicUpdate)
                    {
                        UpdateData();
                        StartUpdateTimer();
                    }
                    else
                    {
                        StopUpdateTimer();
                    }

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Only numeric values are accepted; the new delay is persisted, and the timer is restarted
        /// so it takes effect at once, though StartUpdateTimer creates a timer only while cyclic
        /// update is on.
        /// </summary>
        private void SPHandler_CyclicUpdateInterval(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    _UpdateDelay = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
                    _Property_UpdateDelay = _UpdateDelay;
                    ConfigValuesStore("UpdateDelay", _UpdateDelay);
                    StartUpdateTimer();

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Feeds the given text straight into the parsing pipeline in place of the configured file
        /// or web source.
        /// </summary>
        private void SPHandler_TextInput(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsString(value))
                {
                    string val = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));

                    // An empty string counts as no input in UpdateData, which then reads the
                    // configured source.
                    UpdateData(val);

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Only a true value starts a single update; false is ignored.
        /// </summary>
        private void SPHandler_UpdateTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool update = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (update)
                    {
                        UpdateData();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        #endregion SharedProperties

        #region Process functions

        /// <summary>
        /// When input is given, it is parsed as the response; otherwise the response is read from
        /// the file or web source set in the channel list.
        /// </summary>
        private void UpdateData(string input = null)
        {
            // A call that arrives while another update is running is dropped, not queued.
            if (_UpdateInProgress)
            {
                return;
            }

            // Both flags are reset after the catch block, so an exception during fetch or parse
            // cannot leave the component marked as busy.
            _UpdateInProgress = true;
            _SPOutUpdateInProgress.SendValue(true);
            string json = "";
            string body = "";
            try
            {
                if (!String.IsNullOrEmpty(input))
                {
                    json = input;
                }
                else if (_Property_Channels.Type == RequestType.File)
                {
                    // A missing file sends no debug message and leaves json empty; a read error is
                    // reported on Debug.
                    if (File.Exists(_Property_Channels.Url))
                    {
                        try
                        {
                            json = File.ReadAllText(_Property_Channels.Url);
                        }
                        catch (Exception ex)
                        {
                            _SPOutDebug.SendValue("Error reading file: " + ex.Message);
                        }
                    }
                }
                else if (_Property_Channels.Type == RequestType.Web)
                {
                    // A body is sent only for request types other than GET.
                    if (_Property_Channels.RequestType != WebRequestTypes.GET)
                    {
                        body = _Property_Channels.Body;
                    }

                    Authentication auth = new Authentication();
                    auth.AuthenticationType = _Property_Channels.Authentication;
                    auth.User = _Property_Channels.User;
                    auth.Password = _Property_Channels.Password;
                    Dictionary<string, string> headers = new Dictionary<string, string>();
                    // Splits on each newline character, so "\r\n" yields an empty entry between
                    // lines, which the empty check skips.
                    string[] headerLines = _Property_Channels.Headers?.Split(Environment.NewLine.ToArray());
                    if (headerLines != null)
                    {
                        foreach (string headerLine in headerLines)
                        {
                            if (!String.IsNullOrEmpty(headerLine))
                            {
                                // Only lines of the form "name=value" are used; a value that
                                // itself contains '=' splits into three parts and the line is
                                // ignored.
                                string[] headerParts = headerLine.Split(new char[] { '=' });
                                if (headerParts.Length == 2)
                                {
                                    // A repeated header name makes Add throw, which ends the whole
                                    // update in the outer catch with a Debug message.
                                    headers.Add(headerParts[0], headerParts[1]);
                                }
                            }
                        }
                    }
                    Dictionary<string, string> cookies = new Dictionary<string, string>();
                    string[] cookieLines = _Property_Channels.Cookies?.Split(Environment.NewLine.ToArray());
                    if (cookieLines != null)
                    {
                        foreach (string cookieLine in cookieLines)
                        {
                            if (!String.IsNullOrEmpty(cookieLine))
                            {
                                string[] cookieParts = cookieLine.Split(new char[] { '=' });
                                if (cookieParts.Length == 2)
                                {
                                    cookies.Add(cookieParts[0], cookieParts[1]);
                                }
                            }
                        }
                    }
                    // Timeout is multiplied by 1000 for the request, so 30 becomes 30000; on
                    // failure the error goes to Debug and parsing still runs on whatever json
                    // holds.
                    if (!WebRequests.Request(
                        _Property_Channels.Url,
                        auth,
                        headers,
                        body,
                        _Property_Channels.Timeout * 1000,
                        _Property_Channels.RequestType,
                        _Property_Channels.Format,
                        out json, out string error,
                        false,
                        null,
                        cookies,
                        false))
                    {
                        _SPOutDebug.SendValue(error);
                    }
                }


                // The raw response is published with a time prefix before parsing, so it can still
                // be inspected when parsing fails.
                _SPOutLastResponse.SendValue(DateTime.Now.ToLongTimeString() + Environment.NewLine + json);
                _SPOutLastUpdate.SendValue(DateTime.Now);

                JsonParser jsn = new JsonParser();
                TreeView tv = new TreeView();
                // XML is converted to JSON first, so XML and JSON responses go through the same
                // parser and path lookup.
                if (_Property_Channels.Format == QueryFormat.XML)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(json);
                    json = JsonConvert.SerializeXmlNode(xmlDoc);
                }
                else if (_Property_Channels.Format == QueryFormat.JSONP)
                {
                    // Takes the text between the first '(' and the last ')'; for "f(1)" startIndex
                    // is 2, endIndex is 3, giving "1".
                    int startIndex = json.IndexOf('(') + 1;
                    int endIndex = json.LastIndexOf(')');
                    json = json.Substring(startIndex, endIndex - startIndex);
                }
                jsn.ParseJSON_DoubleValueKeyAware(json, ref tv, true);

                // Flattens the tree into a map from tree path to string value, which channels
                // match by their TreePath.
                Dictionary<string, string> NodeValues = GetNodeValues(tv);

                foreach (JsonXmlNodesChannel channel in _Property_Channels.Values)
                {
                    // Channels whose path is missing from the response, or whose value is
                    // unchanged, send nothing.
                    if (NodeValues.ContainsKey(channel.TreePath))
                    {
                        if (channel.HasChanged(NodeValues[channel.TreePath]))
                        {
                            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                            if (sp != null)
                            {
                                if (channel.GetTypeSending() == typeof(double))
                                {
                                    double dVal;
                                    // Commas become dots and en-US rules apply, so "3,5" is sent
                                    // as 3.5, while "1,234.5" turns into "1.234.5", fails and is
                                    // sent as the raw string.
                                    if (double.TryParse(NodeValues[channel.TreePath].Replace(",", "."), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out dVal))
                                    {
                                        sp.SendValue(dVal);
                                    }
                                    else
                                    {
                                        sp.SendValue(NodeValues[channel.TreePath]);
                                    }
                                }
                                else if (channel.GetTypeSending() == typeof(int))
                                {
                                    int iVal;
                                    // For int, uint, bool and DateTime the same pattern holds: a
                                    // failed parse sends the raw string instead of a typed value.
                                    if (Int32.TryParse(NodeValues[channel.TreePath], out iVal))
                                    {
                                        sp.SendValue(iVal);
                                    }
                                    else
                                    {
                                        sp.SendValue(NodeValues[channel.TreePath]);
                                    }
                                }
                                else if (channel.GetTypeSending() == typeof(uint))
                                {
                                    UInt32 iVal;
                                    if (UInt32.TryParse(NodeValues[channel.TreePath], out iVal))
                                    {
                                        sp.SendValue(iVal);
                                    }
                                    else
                                    {
                                        sp.SendValue(NodeValues[channel.TreePath]);
                                    }
                                }
                                else if (channel.GetTypeSending() == typeof(bool))
                                {
                                    bool bVal;
                                    if (Boolean.TryParse(NodeValues[channel.TreePath], out bVal))
                                    {
                                        sp.SendValue(bVal);
                                    }
                                    else
                                    {
                                        sp.SendValue(NodeValues[channel.TreePath]);
                                    }
                                }
                                else if (channel.GetTypeSending() == typeof(DateTime))
                                {
                                    DateTime dVal = new DateTime();
                                    if (DateTime.TryParse(NodeValues[channel.TreePath], out dVal))
                                    {
                                        sp.SendValue(dVal);
                                    }
                                    else
                                    {
                                        sp.SendValue(NodeValues[channel.TreePath]);
                                    }
                                }
                                else
                                {
                                    // Channels with any other sending type receive the value
                                    // string unchanged.
                                    sp.SendValue(NodeValues[channel.TreePath]);
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                _SPOutDebug.SendValue(DateTime.Now.ToLongTimeString() + Environment.NewLine + "Error updating values. Response: " + json + Environment.NewLine + Environment.NewLine + ex.Message);
                SimpleTrace.Error("JsonXmlNodes - Error updating values. Response: " + json + Environment.NewLine + Environment.NewLine + ex.Message);
            }

            _UpdateInProgress = false;
            _SPOutUpdateInProgress.SendValue(false);
        }

        /// <summary>
        /// Walks every root node of the parsed tree and collects a path-to-value entry for each
        /// node that carries a tag.
        /// </summary>
        private Dictionary<string, string> GetNodeValues(TreeView treeView)
        {
            Dictionary<string, string> res = new Dictionary<string, string>();
            foreach (TreeNode node in treeView.Nodes)
            {
                AddNodeValue(node, ref res);
            }
            return res;
        }

        private void AddNodeValue(TreeNode node, ref Dictionary<string, string> values)
        {
            // Children are visited first, so the entries of descendants are added before their
            // parent's.
            foreach (TreeNode sub in node.Nodes)
            {
                AddNodeValue(sub, ref values);
            }

            // On a repeated path the first value added wins and later ones are skipped.
            if (!values.ContainsKey(HelperFunctions.GetTreePath(node)))
            {
                if (node.Tag != null)
                {
                    try
                    {
                        // A tag that is not a JsonNodeTag makes the cast throw; that node is
                        // logged and skipped, and the walk goes on.
                        JsonNodeTag tag = (JsonNodeTag)node.Tag;
                        values.Add(HelperFunctions.GetTreePath(node), tag.ValueAsString);
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error("JsonXmlNodes - Error parsing treenode tag" + Environment.NewLine + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the persisted settings into the runtime fields and echoes them to the in/out
        /// properties, so connected components see the starting state.
        /// </summary>
        private bool InitJsonXmlNodes()
        {
            _UpdateDelay = _Property_UpdateDelay;

            _CyclicUpdate = _Property_AutoStart;

            _SPInOutCyclicUpdate.SendValue(_CyclicUpdate);
            _SPInOutUpdateInterval.SendValue(_UpdateDelay);

            // The immediate update runs only with AutoStart on; StartUpdateTimer is called either
            // way but creates a timer only when cyclic update is on.
            if (_CyclicUpdate)
            {
                UpdateData();
            }
            StartUpdateTimer();

            return true;
        }
        /// <summary>
        /// Any existing timer is disposed first, so repeated calls never leave two timers running.
        /// </summary>
        private void StartUpdateTimer()
        {
            if (_UpdateTimer != null)
            {
                StopUpdateTimer();
            }

            _StopRequestedUpdateTimer = false;

            // A delay of 0 would give a zero interval, so it becomes 100 ms instead.
            int timeout = _UpdateDelay * 1000;

            if (timeout == 0)
            {
                timeout = 100;
            }

            if (_CyclicUpdate)
            {
                _UpdateTimer = new System.Timers.Timer();
                // Hook up the Elapsed event for the timer. 
                _UpdateTimer.Interval = timeout;
                _UpdateTimer.Elapsed += _UpdateTimer_Elapsed;
                _UpdateTimer.Start();
            }
        }

        /// <summary>
        /// Sets the stop flag before disposing, so an Elapsed handler already running does not
        /// restart the timer.
        /// </summary>
        private void StopUpdateTimer()
        {
            _StopRequestedUpdateTimer = true;

            if (_UpdateTimer != null)
            {
                _UpdateTimer.Elapsed -= _UpdateTimer_Elapsed;
                _UpdateTimer.Stop();
                _UpdateTimer.Dispose();
                _UpdateTimer = null;
            }
        }

        /// <summary>
        /// The timer is paused while UpdateData runs, so a slow request cannot overlap the next
        /// tick, and the next interval counts from the end of the update.
        /// </summary>
        private void _UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _UpdateTimer.Stop();
            UpdateData();

            if (!_StopRequestedUpdateTimer)
            {
                _UpdateTimer.Start();
            }
        }

        /// <summary>
        /// Keeps the cyclic state under runtime value names that differ from the persisted property
        /// names.
        /// </summary>
        private void RuntimeValues_Save()
        {
            SetRTValue("CyclicUpdateDelay", _UpdateDelay);
            SetRTValue("CyclicUpdate", _CyclicUpdate);
        }

        /// <summary>
        /// A value that cannot be converted throws, is logged, and leaves the remaining fields
        /// unchanged.
        /// </summary>
        private void RuntimeValues_Load()
        {
            try
            {
                object value = GetRTValue("CyclicUpdateDelay");
                if (value != null)
                {
                    _UpdateDelay = (Int32)Convert.ToInt32(value);
                }
                value = GetRTValue("CyclicUpdate");
                if (value != null)
                {
                    _CyclicUpdate = (bool)Convert.ToBoolean(value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }

        #endregion

        private System.Timers.Timer _UpdateTimer;
        /// <summary>
        /// These fields are read and written from both the timer thread and the property handlers,
        /// hence volatile.
        /// </summary>
        private volatile bool _StopRequestedUpdateTimer = false;
        private volatile bool _CyclicUpdate = false;
        private volatile int _UpdateDelay = 0;
        private volatile bool _UpdateInProgress = false;

        #region Config DB


        private ConfigDbAccessManager _RTConfigValues = null;

        /// <summary>
        /// A stored value is applied only when its runtime type matches exactly, so for example a
        /// stored long 60 is ignored and the property keeps its current value.
        /// </summary>
        private void LoadConfigValues()
        {
            object value;

            value = ConfigValuesLoad("UpdateDelay");
            if (value != null)
            {
                if (value.GetType() == typeof(Int32))
                {
                    _Property_UpdateDelay = (Int32)value;
                }
            }

            value = ConfigValuesLoad("AutoStart");
            if (value != null)
            {
                if (value.GetType() == typeof(bool))
                {
                    _Property_AutoStart = (bool)value;
                }
            }
        }

        #endregion


        #region IDataConfigAccess Member

        public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
        {
            _RTConfigValues = acc;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        /// <summary>
        /// Values are keyed by this component's AutoIncrementID, so several instances keep separate
        /// settings in one store.
        /// </summary>
        public object ConfigValuesLoad(string sName)
        {

            return _RTConfigValues.GetValue(this.AutoIncrementID, sName);
        }

        /// <summary>
        /// Without a connected store the write is silently skipped.
        /// </summary>
        public void ConfigValuesStore(string sName, object Value)
        {
            if (_RTConfigValues != null)
            {
                _RTConfigValues.SetValue(this.AutoIncrementID, sName, Value);
            }
        }


        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }

        #endregion IDataConfigAccess Member


        #region Verwaltung der Eigenschaften über MP


        /// <summary>
        /// Lists the properties that are managed through the config store.
        /// </summary>
        public StringList GetPropertyNames()
        {
            StringList lst = new StringList();
            lst.Add("AutoStart");
            lst.Add("UpdateDelay");
            return lst;
        }


        #endregion


    }
}
