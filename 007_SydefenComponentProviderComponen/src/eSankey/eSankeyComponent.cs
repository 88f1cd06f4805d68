using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.eSankey;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.eSankey;
using Sydefen.Definitions.FolderWatchFtp;

namespace Sydefen.ComponentProvider.Components.eSankey
{
    /// <summary>
    /// Feeds an e!Sankey diagram (DiagramTemplate, a .sankey file) with the values of its channels.
    /// Each channel's data point keeps the last value received; on the trigger (input Sp_Trigger,
    /// every TriggerInterval seconds, or both) the values are written, one "name;value" line a
    /// channel, in the chosen Encoding to "&lt;template name&gt;_values.csv" beside the template.
    /// Drawing the diagram from them (and so FileUrl, HttpUrl and publishing the image) needs the
    /// e!Sankey program, which is an outside desktop program: where it would be called the
    /// component stops and says so on its Debug output.
    /// </summary>
    public class eSankeyComponent : SydefenComponent
    {
        #region Property Declaration

        public eSankeyChannelList _Property_Channels
        {
            get { return (eSankeyChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        public eSankeyTrigger _Property_Trigger
        {
            get { return (eSankeyTrigger)GetValue("Trigger"); }
            set { SetValue("Trigger", value); }
        }

        /// <summary>
        /// Seconds between two cyclic triggers (5 to a day).
        /// </summary>
        public int _Property_TriggerInterval
        {
            get { return (int)GetValue("TriggerInterval"); }
            set { SetValue("TriggerInterval", value); }
        }

        public eSankeyEncoding _Property_Encoding
        {
            get { return (eSankeyEncoding)GetValue("Encoding"); }
            set { SetValue("Encoding", value); }
        }

        public string _Property_CustomEncoding
        {
            get { return (string)GetValue("CustomEncoding"); }
            set { SetValue("CustomEncoding", value); }
        }

        public string _Property_DiagramTemplate
        {
            get { return (string)GetValue("DiagramTemplate"); }
            set { SetValue("DiagramTemplate", value); }
        }

        public bool _Property_Active
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        #endregion

        #region Fields

        private static readonly string[] StoredSettings = { "PublishImages", "UseUserDefinedConnection", "UseTimestampsOnUserDefinedFtpConnection", "UserPublishUrlBase" };

        private SharedProperty _spOutDebug, _spInOutActive;
        private readonly Dictionary<string, double> _values = new Dictionary<string, double>();
        private Timer _cycleTimer;
        private bool _verbose;

        #endregion

        public eSankeyComponent()
        {
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("Channels", typeof(eSankeyChannelList), InteraptionGrouping.None, new eSankeyChannelList());
            AddProperty("Trigger", typeof(eSankeyTrigger), InteraptionGrouping.None, eSankeyTrigger.Input);
            AddProperty("TriggerInterval", typeof(int), InteraptionGrouping.None, 60);
            AddProperty("Encoding", typeof(eSankeyEncoding), InteraptionGrouping.None, eSankeyEncoding.UTF8);
            AddProperty("CustomEncoding", typeof(string), InteraptionGrouping.None, "iso-8859-1");
            AddProperty("DriverOnOff", typeof(bool), InteraptionGrouping.None, true);
            AddProperty("DiagramTemplate", typeof(string), InteraptionGrouping.None, "");
            AddProperty("PublishImages", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("UseUserDefinedConnection", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("UseTimestampsOnUserDefinedFtpConnection", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("UserDefinedConnection", typeof(FolderWatchFtpConnection), InteraptionGrouping.None, new FolderWatchFtpConnection());
            AddProperty("UserPublishUrlBase", typeof(string), InteraptionGrouping.None, "https://custom_url/custom_path/");

            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string));
            SharedProperties.AddSharedProperty(GetID, "DebugVerbose", null, new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose);
            SharedProperties.AddSharedProperty(GetID, "FileUrl", typeof(string));
            SharedProperties.AddSharedProperty(GetID, "HttpUrl", typeof(string));
            SharedProperties.AddSharedProperty(GetID, "Sp_Trigger", null, new[] { typeof(object) }, SPHandler_Trigger);
            _spInOutActive = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue), new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Active);
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            foreach (eSankeyChannel channel in _Property_Channels.Values)
            {
                string spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixValue");
                if (!SharedProperties.ExistSharedProperty(spName))
                {
                    SharedProperties.AddSharedProperty(GetID, spName, channel.GetTypeSending(), channel.GetTypeReceiving(), SPHandler_Value, null, false, false);
                }
            }
        }

        public override void TurnOn()
        {
            base.TurnOn();
            SetCycleTimer();
        }

        public override void TurnOff()
        {
            StopCycleTimer();
            base.TurnOff();
        }

        public override void Dispose()
        {
            StopCycleTimer();
            base.Dispose();
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            _spInOutActive?.SendValue(new DataPointBooleanValue(_Property_Active));
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            if (base.TriggerValue(sInternalPropertyName, value, ref errorMessage))
            {
                return true;
            }
            try
            {
                switch (sInternalPropertyName)
                {
                    case "Channels":
                        eSankeyChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SPHandler_Value, (eSankeyChannelList)value, _Property_Channels, CommunicationFacade);
                        return true;
                    case "Trigger":
                        _Property_Trigger = (eSankeyTrigger)value;
                        SetCycleTimer();
                        return true;
                    case "TriggerInterval":
                        _Property_TriggerInterval = Convert.ToInt32(value);
                        SetCycleTimer();
                        return true;
                    case "Encoding":
                        _Property_Encoding = (eSankeyEncoding)value;
                        return true;
                    case "DriverOnOff":
                        _Property_Active = Convert.ToBoolean(value);
                        SetCycleTimer();
                        return true;
                    case "CustomEncoding":
                    case "DiagramTemplate":
                    case "UserDefinedConnection":
                        SetValue(sInternalPropertyName, value);
                        return true;
                }
                if (Array.IndexOf(StoredSettings, sInternalPropertyName) >= 0)
                {
                    SetValue(sInternalPropertyName, value);
                    return true;
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            return false;
        }

        #region Shared property handlers

        private void SPHandler_Value(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            foreach (eSankeyChannel channel in _Property_Channels.Values)
            {
                if (HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixValue") == sharedProperty.Name)
                {
                    lock (_values)
                    {
                        _values[channel.Name] = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    }
                    break;
                }
            }
        }

        private void SPHandler_Trigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_Property_Trigger != eSankeyTrigger.Cyclic)
            {
                Update();
            }
        }

        private void SPHandler_Active(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            _Property_Active = value is DataPointBooleanValue dp ? dp.GetBoolean() : Convert.ToBoolean(value);
            SetCycleTimer();
            _spInOutActive.SendValue(new DataPointBooleanValue(_Property_Active));
        }

        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            _verbose = value is DataPointBooleanValue dp ? dp.GetBoolean() : Convert.ToBoolean(value);
        }

        #endregion

        #region Driver

        private void SetCycleTimer()
        {
            StopCycleTimer();
            if (_Property_Active && _Property_Trigger != eSankeyTrigger.Input && _Property_TriggerInterval > 0)
            {
                int period = _Property_TriggerInterval * 1000;
                _cycleTimer = new Timer(state => Update(), null, period, period);
            }
        }

        private void StopCycleTimer()
        {
            _cycleTimer?.Dispose();
            _cycleTimer = null;
        }

        /// <summary>
        /// Writes the channels' values (in the channel list's order; a channel without a value yet
        /// gets an empty one) and stops where the e!Sankey program would draw them.
        /// </summary>
        private void Update()
        {
            if (!_Property_Active)
            {
                return;
            }
            lock (eSankeyHelper.eSankey)
            {
                try
                {
                    List<string> lines = new List<string>();
                    lock (_values)
                    {
                        foreach (eSankeyChannel channel in _Property_Channels.Values)
                        {
                            double value;
                            lines.Add(channel.Name + ";" + (_values.TryGetValue(channel.Name, out value) ? value.ToString(CultureInfo.InvariantCulture) : string.Empty));
                        }
                    }
                    string valuesFile = GetValuesFile();
                    File.WriteAllText(valuesFile, string.Join("\r\n", lines), GetEncoding());
                    Debug("Values written to " + valuesFile, false, true);
                    Debug("The e!Sankey program is not available on this machine: the diagram is not drawn.", false, false);
                }
                catch (Exception ex)
                {
                    Debug("Update() Exception: " + ex.Message, true, false);
                }
            }
        }

        private string GetValuesFile()
        {
            string template = _Property_DiagramTemplate;
            if (string.IsNullOrEmpty(template))
            {
                return Path.Combine(Path.GetTempPath(), "eSankey_" + AutoIncrementID + "_values.csv");
            }
            return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(template)), Path.GetFileNameWithoutExtension(template) + "_values.csv");
        }

        /// <summary>
        /// Default is the system's ANSI code page; Custom reads CustomEncoding as a code page
        /// number or an encoding name.
        /// </summary>
        private Encoding GetEncoding()
        {
            switch (_Property_Encoding)
            {
                case eSankeyEncoding.Custom:
                    int codePage;
                    return int.TryParse(_Property_CustomEncoding, out codePage) ? Encoding.GetEncoding(codePage) : Encoding.GetEncoding(_Property_CustomEncoding);
                case eSankeyEncoding.ASCII: return Encoding.ASCII;
                case eSankeyEncoding.BigEndianUnicode: return Encoding.BigEndianUnicode;
                case eSankeyEncoding.Unicode: return Encoding.Unicode;
                case eSankeyEncoding.UTF32: return Encoding.UTF32;
                case eSankeyEncoding.UTF7: return Encoding.UTF7;
                case eSankeyEncoding.UTF8: return Encoding.UTF8;
                default: return Encoding.Default;
            }
        }

        private void Debug(string message, bool traceLog, bool verboseOnly)
        {
            if (!verboseOnly || _verbose)
            {
                _spOutDebug?.SendValue(message);
                if (traceLog)
                {
                    SimpleTrace.Error("eSankey: " + message);
                }
            }
        }

        #endregion
    }
}
