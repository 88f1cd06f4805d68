/*
 * Keeps the plain, HTML and RTF text of a rich-text component, persists it per instance in a
 * config store and exchanges it with the view. After load, the three texts come from the store.
 * Edits arriving from the view model replace the cache, are written back, are optionally published
 * on the two output shared properties and are echoed to the view. A boolean on the dispatch input,
 * filtered by the SendTrigger property, asks the view to send its text and publishes the cached
 * texts. The store is attached and detached from outside through the IDataConfigAccess methods.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.RichText;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Conversion;
using System;

namespace Sydefen.ComponentProvider.Components.RichText
{
    public class RichTextComponent : SydefenVisibleComponent, IDataConfigAccess
    {
        /// <summary>
        /// Backed by the PropertySendTrigger entry, whose default is ByAllTrigger.
        /// </summary>
        public SendTrigger _Property_SendTrigger
        {
            get { return (SendTrigger)GetValue("PropertySendTrigger"); }
            set { SetValue("PropertySendTrigger", value); }
        }   

        /// <summary>
        /// Cached texts returned by GetActualValue; each is null until it is loaded or received.
        /// </summary>
        private string _ActualRtfText = null;
        private string _ActualPlainText = null;
        private string _ActualHtmlText = null;

        private SharedProperty _SpOutRtfText = null;
        private SharedProperty _SpInDispatchTrigger = null;
        private SharedProperty _SpOutHtmlText = null;

        /// <summary>
        /// Null until ConnectToRTConfigDataStore is called; stores are skipped while it is null.
        /// </summary>
        private ConfigDbAccessManager _RTConfigValues;

        public RichTextComponent()
        {
            IsLockable = true;
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("PropertySendTrigger", typeof(SendTrigger), 0, SendTrigger.ByAllTrigger);

            _SpOutRtfText = SharedProperties.AddSharedProperty(GetID, "SpOutRtfText", typeof(string), null, true);
            _SpOutHtmlText = SharedProperties.AddSharedProperty(GetID, "SpOutHtmlText", typeof(string), null, true);
            _SpInDispatchTrigger = SharedProperties.AddSharedProperty(GetID, "SpInDispatchTrigger", 
                new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, 
                SpDispatchTriggerReceived, null, true, false); 
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {         
            bool Ok = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            try
            {
                // The enum cast runs only when the base did not handle the name. A value of
                // another type raises InvalidCastException, which is traced and leaves Ok false.
                if (!Ok)
                {
                    if (sInternalPropertyName == "PropertySendTrigger")
                    {
                        _Property_SendTrigger = (SendTrigger)value;
                        Ok = true;
                    }
                }            
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Ok;
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            try
            {
                // Failures here are traced at debug level only, so loading continues with whatever
                // texts were already set.
                RuntimeDbRead();
            }
            catch(Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

        }

        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            RichTextTCDP RichText = new RichTextTCDP(ID);
            RichText.Rtf = _ActualRtfText;
            RichText.PlainText = _ActualPlainText;
            RichText.HtmlText = _ActualHtmlText;

            SetVisibility(RichText);

            return RichText;
        }

        private void SpDispatchTriggerReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                bool Trigger = false;

                if (SydefenValueChecker.IsBoolean(value))
                {
                    Trigger = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    // ByAllTrigger reacts to every boolean, OnEachTrueTrigger only to true and
                    // OnEachFalseTrigger only to false. For example, false under OnEachTrueTrigger
                    // sends nothing.
                    if (
                        (_Property_SendTrigger == SendTrigger.ByAllTrigger) ||
                        (Trigger && (_Property_SendTrigger == SendTrigger.OnEachTrueTrigger)) ||
                        (!Trigger && (_Property_SendTrigger == SendTrigger.OnEachFalseTrigger))
                        )
                    {
                        // Asks the view to send its text, then publishes the texts cached so far.
                        SendCommandToViewModel();

                        _SpOutHtmlText.SendValue(_ActualHtmlText);
                        _SpOutRtfText.SendValue(_ActualPlainText);

                    }

                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            base.DataReceivedFromViewModel(value);

            try
            {
                // Packets of other types are ignored after the base has handled them.
                if(value is RichTextTCDP)
                {
                    RichTextTCDP RTPacket = value as RichTextTCDP;
                    _ActualHtmlText = RTPacket.HtmlText;
                    _ActualPlainText = RTPacket.PlainText;

                    if (RTPacket.SendDataOnOk)
                    {
                        _SpOutHtmlText.SendValue(RTPacket.HtmlText);
                        _SpOutRtfText.SendValue(RTPacket.PlainText);
                    }

                    // RTF is cached in every case but is not published on a shared property here.
                    _ActualRtfText = RTPacket.Rtf;

                    // Persisting happens on every edit, whether or not SendDataOnOk was set, and
                    // the packet is then echoed back to the view.
                    RuntimeDbWrite(_ActualPlainText, _ActualHtmlText, _ActualRtfText);

                    SendRichTextPacketToView(RTPacket);
                }                
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void RuntimeDbWrite(string PlainText, string HtmlText, string RtfText)
        {
            // Key mapping as stored: "Rtf" holds the plain text and "RtfText" holds the RTF.
            // RuntimeDbRead and GetPropertyNames use the same keys.
            ConfigValuesStore("Rtf", PlainText);
            ConfigValuesStore("HtmlText", HtmlText);
            ConfigValuesStore("RtfText", RtfText);
        }

        private void RuntimeDbRead()  
        {
            // A value found through GetRTValue takes precedence: it is copied into the config
            // store and then removed with DeleteRTValue, so the next load reads it from the store.
            // A key without such a value is loaded from the store instead, and a missing or
            // non-string entry there yields null.
            _ActualHtmlText = (string)GetRTValue("HtmlText");
            _ActualPlainText = (string)GetRTValue("Rtf");
            _ActualRtfText = (string)GetRTValue("RtfText");

            if (_ActualHtmlText != null)
            {
                ConfigValuesStore("HtmlText", _ActualHtmlText);
                DeleteRTValue("HtmlText");
            }
            else
            {
                _ActualHtmlText = ConfigValuesLoad("HtmlText") as string;
            }

            if (_ActualPlainText != null)
            {
                ConfigValuesStore("Rtf", _ActualPlainText);
                DeleteRTValue("Rtf");
            }
            else
            {
                _ActualPlainText = ConfigValuesLoad("Rtf") as string;
            }

            if (_ActualRtfText != null)
            {
                ConfigValuesStore("RtfText", _ActualRtfText);
                DeleteRTValue("RtfText");
            }
            else
            {
                _ActualRtfText = ConfigValuesLoad("RtfText") as string;
            }

        }

        private void SendCommandToViewModel()
        {
            // The command carries only the ID and the SendRequest flag and goes to the view
            // through the facade singleton.
            RichEditCommandPacket rtCmdPacket = new RichEditCommandPacket();
            rtCmdPacket.ID = ID;
            rtCmdPacket.SendRequest = true;
            LayerCommunicationFacade.Singleton.SendCommandToView(rtCmdPacket);
        }

        private void SendRichTextPacketToView(RichTextTCDP RichTextPacket)
        {
            LayerCommunicationFacade.Singleton.SendDataToView(RichTextPacket);
        }

        public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
        {
            _RTConfigValues = acc;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        public object ConfigValuesLoad(string sName)
        {
            // Entries are keyed by AutoIncrementID, so each instance reads and writes its own
            // values.
            return _RTConfigValues.GetValue(AutoIncrementID, sName);
        }

        public void ConfigValuesStore(string sName, object Value)
        {
            // Stores made before connecting or after disconnecting are dropped.
            if (_RTConfigValues != null)
            {
                _RTConfigValues.SetValue(AutoIncrementID, sName, Value);
            }
        }

        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }

        public StringList GetPropertyNames()
        {
            // Lists the three keys this component persists, matching those used by RuntimeDbWrite
            // and RuntimeDbRead.
            StringList values = new StringList();

            values.Add("HtmlText");
            values.Add("Rtf");
            values.Add("RtfText");
            return values;
        }

    }
}
