namespace Sydefen.ComponentProvider.ViewModelVisible.RichText
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using DevExpress.Xpf.Core.Commands;
    using Sydefen.ComponentModel;
    using Sydefen.DataPackets;
    using Sydefen.Definitions;
    using Sydefen.Layer.Communication.Facade;

    /// <summary>
    /// View model of the rich text display: shows the formatted text (RTF) of its component; the
    /// text edited in the control's dialog goes to the component (as RTF, plain text and HTML), which
    /// keeps it and, with SendOnOk, sends it on at once. Lock shows the text only.
    /// </summary>
    public class RichTextViewModel : SydefenVisibleComponentViewModel
    {
        #region Attributes
        private string _PlainText = string.Empty;
        private string _HtmlText = string.Empty;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// The text shown, as RTF (set in the editor, then by the component and the edit dialog).
        /// </summary>
        public string RtfText
        {
            get { return (string)GetValue("RtfText"); }
            set { SetValue("RtfText", value); OnPropertyChanged("RtfText"); }
        }

        /// <summary>
        /// The component sends the text to its outputs when the dialog is closed with OK.
        /// </summary>
        public bool SendOnOk
        {
            get { return (bool)GetValue("SendOnOk"); }
            set { SetValue("SendOnOk", value); }
        }

        public bool Lock
        {
            get { return (bool)GetValue("Lock"); }
            set { SetValue("Lock", value); }
        }

        /// <summary>
        /// The edit dialog's OK: a list of the RTF, the plain text and the HTML text, in this order.
        /// </summary>
        public ICommand RtfTextChangedCommand { get; private set; }
        #endregion Properties

        #region Properties of the view model
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("RtfText", typeof(string), 0x200, string.Empty);
            AddProperty("SendOnOk", typeof(bool), 0, false);
            AddProperty("Lock", typeof(bool), 0, false);
        }

        public override void InitCommands()
        {
            base.InitCommands();
            RtfTextChangedCommand = new DelegateCommand<object>(RtfTextChanged);
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bReturn = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            try
            {
                switch (sInternalPropertyName)
                {
                    case "RtfText":
                        RtfText = Convert.ToString(Value);
                        bReturn = true;
                        break;
                    case "SendOnOk":
                        SendOnOk = Convert.ToBoolean(Value);
                        bReturn = true;
                        break;
                    case "Lock":
                        Lock = Convert.ToBoolean(Value);
                        ShowLock();
                        bReturn = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                bReturn = false;
            }
            return bReturn;
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            ShowLock();
        }

        private void ShowLock()
        {
            IsLockedBySp = Lock ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion Properties of the view model

        #region From and to the component
        /// <summary>
        /// The component's text (a text it has not got yet leaves the editor's text shown).
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            try
            {
                RichTextTCDP data = value as RichTextTCDP;
                if (data != null)
                {
                    SetVisibility(data.Visible);
                    if (!string.IsNullOrEmpty(data.Rtf))
                    {
                        _PlainText = data.PlainText;
                        _HtmlText = data.HtmlText;
                        RtfText = data.Rtf;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The component asks for the text shown (its send trigger): it gets it, not to be sent on.
        /// </summary>
        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromComponentModel(value);
            RichEditCommandPacket request = value as RichEditCommandPacket;
            if (request != null && request.SendRequest)
            {
                SendTextToComponent(false);
            }
        }

        private void RtfTextChanged(object parameter)
        {
            try
            {
                List<string> texts = (List<string>)parameter;
                _PlainText = texts[1];
                _HtmlText = texts[2];
                RtfText = texts[0];
                SendTextToComponent(SendOnOk);
                LogUserAction("RichTextChanged", string.Empty);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SendTextToComponent(bool sendOnOk)
        {
            RichTextTCDP data = new RichTextTCDP(ID);
            data.Rtf = RtfText;
            data.PlainText = _PlainText;
            data.HtmlText = _HtmlText;
            data.SendDataOnOk = sendOnOk;
            LayerCommunicationFacade.Singleton.SendDataToModel(data);
        }
        #endregion From and to the component
    }
}
