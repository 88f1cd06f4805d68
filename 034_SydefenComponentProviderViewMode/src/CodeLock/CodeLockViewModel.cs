/*
 * Acts as the view model for a PIN keypad that holds a list of named outputs, each with a code.
 * When a CodeLockOutputListTCDP packet arrives from the component model, OutputList is filled with
 * the decrypted codes and OutputModelList is rebuilt as editable copies; the master PIN is kept in
 * the encrypted form it arrived in. The keypad handlers append button content to CodeText, clear
 * it, or send it as a CodeLockPINTCDP through the communication facade. SetNewPins encrypts the
 * edited codes into a packet, and RestorePins drops edits by importing again from OutputList; both
 * end by emptying CodeText. The translation dictionary is reloaded on each language change until
 * Dispose unsubscribes.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core.Commands;
using Sydefen.ComponentModel;
using Sydefen.Components.Resources;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Editors.FontEditor;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.WpfUtils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;

namespace Sydefen.ComponentProvider.ViewModelVisible.CodeLock
{
	public class CodeLockViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// The same key decrypts the received codes and master PIN and encrypts the outgoing codes
        /// in SetNewPins.
        /// </summary>
        private const string SharedKey = "YOUR_SHARED_KEY";

        #region OutputList

        /// <summary>
        /// Holds the outputs as last received, with codes already decrypted. RestorePins copies
        /// from here to reset OutputModelList.
        /// </summary>
        ObservableCollection<Sydefen.Definitions.CodeLock.CodeLockOutput> _OutputList = new ObservableCollection<Definitions.CodeLock.CodeLockOutput>();
        public ObservableCollection<Sydefen.Definitions.CodeLock.CodeLockOutput> OutputList
        {
            get => _OutputList;
            set => _OutputList = value;
        }
        #endregion

        #region LanguageDictionary

        /// <summary>
        /// This field is static, so one dictionary is shared by every CodeLockViewModel instance.
        /// Each initialization or language change replaces it for all of them.
        /// </summary>
        private static Dictionary<string, string> _LanguageDictionary;
        public Dictionary<string, string> LanguageDictionary
        {
            get => _LanguageDictionary;
            set
            {
                _LanguageDictionary = value;
                // The notification is raised on every assignment, even when the same dictionary is
                // set again.
                OnPropertyChanged("LanguageDictionary");
            }
        }

        #endregion

        #region CodeText

        /// <summary>
        /// Holds the digits typed so far. The value lives in the property bag, registered in
        /// InitStaticProperties with an empty default.
        /// </summary>
        public string CodeText
        {
            get { return (string)GetValue("CodeText"); }
            set
            {
                SetValue("CodeText", value);
                OnPropertyChanged("CodeText");
            }
        }

        #endregion

        #region Properties

        public GraphicInfo ButtonBackground
        {
            get { return (GraphicInfo)GetValue("ButtonBackground"); }
            set
            {
                SetValue("ButtonBackground", value);
                OnPropertyChanged("ButtonBackground");
            }
        }
        
        public GraphicInfo ButtonBorderColor
        {
            get { return (GraphicInfo)GetValue("ButtonBorderColor"); }
            set
            {
                SetValue("ButtonBorderColor", value);
                OnPropertyChanged("ButtonBorderColor");
            }
        }
        
        public double ButtonCornerRadius
        {
            get { return (double)GetValue("ButtonCornerRadius"); }
            set
            {
                SetValue("ButtonCornerRadius", value);
                OnPropertyChanged("ButtonCornerRadius");
            }
        }

        public SydefenTextFormatData ForegroundTextFormat
        {
            get { return (SydefenTextFormatData)GetValue("ForegroundTextFormat"); }
            set
            {
                SetValue("ForegroundTextFormat", value);
                OnPropertyChanged("ForegroundTextFormat");
            }
        }

        #endregion

        /// <summary>
        /// Holds the master PIN in the encrypted form received. IsMasterPin decrypts it on each
        /// call. It stays empty until the first output list packet arrives.
        /// </summary>
        private string _MasterPin = string.Empty;

        /// <summary>
        /// Holds editable copies of the OutputList entries. SetNewPins sends these, and RestorePins
        /// rebuilds them.
        /// </summary>
        private ObservableCollection<OutputModel> _OutputModelList = new ObservableCollection<OutputModel>();

        public ObservableCollection<OutputModel> OutputModelList
        {
            get => _OutputModelList;
            set => _OutputModelList = value;
        }

        public int Margin
        {
            get => (int)GetValue("Margin");
            set
            {
                SetValue("Margin",value);
                OnPropertyChanged("Margin");
            }
        }

        #region Init

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Registers the bag entries read by the CodeText and Margin getters: CodeText defaults
            // to empty and Margin to 7.
            AddProperty("CodeText", typeof(string), 0, "");
            AddProperty("Margin", typeof(int), 0, 7);
            SetRightsActivationFlags();

            InitializeCodeLock();
        }        

        public override void AfterLoad()
        {
            base.AfterLoad();

            // Applied again after base.AfterLoad, so the activation flags end at 7 whatever
            // loading set.
            SetRightsActivationFlags();
        }

        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = 7;
        }

        #endregion

        #region Zu TwoSwitchesVM

        public void InitializeCodeLock()
        {
            LanguageDictionary = ResourceCache.Instance.GetTranslationDictionary("CODELOCKCONTROL");
            // In design mode the method returns before subscribing, so no language handler is
            // attached there.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject())) return;
            TranslatorDictionary.OnLanguageChanged += TranslatorDictionary_OnLanguageChanged;
        }
        public void TranslatorDictionary_OnLanguageChanged(string CurrentCultureCode)
        {

            // Setting null first makes bound views see two changes; the second one carries the
            // reloaded dictionary.
            LanguageDictionary = null;
            LanguageDictionary = ResourceCache.Instance.GetTranslationDictionary("CODELOCKCONTROL");

        }

        public override void TurnOn()
        {
            base.TurnOn();

        }

        /// <summary>
        /// Base handling runs first for every name. For CodeText the base result is kept. For
        /// Margin it is replaced by TriggerMargin's outcome, so a boxed long 5 fails the unboxing
        /// cast to int and the call returns false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {

            bool bRetVal = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            switch (sInternalPropertyName)
            {
                case "CodeText":
                    TriggerCodeText(Value);
                    break;
                case "Margin":
                    bRetVal=TriggerMargin(Value);
                    break;

            }
            return bRetVal;
        }

        public void TriggerCodeText(object Value)
        {
            try
            {
                // A Value that is not a string throws InvalidCastException, which is logged and
                // swallowed, and CodeText stays unchanged. A null Value casts fine.
                CodeText = (string)Value;
                SetValue("CodeText", Value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public bool TriggerMargin(object Value)
        {
            bool retVal = true;
            try
            {
                // Unboxing needs an exact int, so a boxed double 7.0 throws here and the method
                // returns false.
                Margin = (int)Value;
            }
            catch (Exception ex)
            {
                retVal = false;
                SimpleTrace.Error(ex.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Follows the same pattern as the other style setters below: cast, assign, and log a
        /// failed cast without rethrowing.
        /// </summary>
        public void TriggerButtonCornerRadius(object Value)
        {
            try
            {
                ButtonCornerRadius = (double)Value;
                SetValue("ButtonCornerRadius", Value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void TriggerForegroundTextFormat(object Value)
        {
            try
            {
                ForegroundTextFormat = (SydefenTextFormatData)Value;
                SetValue("ForegroundTextFormat", Value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void TriggerButtonBorderColor(object Value)
        {
            try
            {
                ButtonBorderColor = (GraphicInfo)Value;
                SetValue("ButtonBorderColor", Value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Acts only on CodeLockOutputListTCDP; any other packet type gets just the base handling.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            try
            {
                if (value != null)
                {
                    if (value is CodeLockOutputListTCDP)
                    {
                        CodeLockOutputListTCDP packet = (CodeLockOutputListTCDP)value;
                        // Stored still encrypted; it is decrypted only when compared in
                        // IsMasterPin.
                        _MasterPin = packet.MasterPin;
                        SetVisibility(packet.Visible);
                        // Both lists are cleared before rebuilding, so each packet replaces the
                        // previous set instead of appending to it. If a decryption throws partway
                        // through, the catch leaves only the entries added before the failure.
                        OutputList.Clear();
                        OutputModelList.Clear();
                        foreach (Sydefen.DataPackets.CodeLockOutputPacket currentPacket in packet.Data)
                        {
                            Sydefen.Definitions.CodeLock.CodeLockOutput currentOutput = new Definitions.CodeLock.CodeLockOutput();
                            currentOutput.AutoLockDelay = currentPacket.AutoLockDelay;
                            // Each code arrives encrypted and is decrypted with SharedKey before
                            // it is stored or shown.
                            currentOutput.Code = Definitions.Crypto.DecryptStringAES(currentPacket.Code, SharedKey);
                            currentOutput.LockedValue = currentPacket.LockedValue;
                            currentOutput.Name = currentPacket.Name;
                            currentOutput.UnlockedValue = currentPacket.UnlockedValue;
                            OutputList.Add(currentOutput);
                            // Import creates a separate object, so edits in OutputModelList leave
                            // OutputList as received.
                            OutputModelList.Add(OutputModel.Import(currentOutput));
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Returns true only when CodeText equals the decrypted master PIN under ordinal
        /// comparison. Any exception, such as a failed decryption, is logged at debug level and
        /// yields false.
        /// </summary>
        public bool IsMasterPin()
        {
            bool retval = false;
            try
            {
                string decryptedMasterpin =  Crypto.DecryptStringAES(_MasterPin, SharedKey);
                retval = this.CodeText.Equals(decryptedMasterpin);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return retval;
        }

        public void SetNewPins()
        {
            try
            {
                // Only Name and the re-encrypted Code are filled for each entry; the packet's
                // other fields keep their defaults.
                CodeLockOutputListTCDP packet = new CodeLockOutputListTCDP(ID);
                foreach (OutputModel currentOutput in OutputModelList)
                {
                    packet.Data.Add(new CodeLockOutputPacket { Name = currentOutput.Name, Code = Crypto.EncryptStringAES(currentOutput.Code, SharedKey) });
                }
                SendDataToModel(packet);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {
                // Runs even when building or sending fails, so the keypad entry is cleared in
                // every case.
                CodeText = "";
            }
        }

        public void RestorePins()
        {
            try
            {

                // Discards edits by rebuilding from OutputList, which holds the decrypted state of
                // the last received packet.
                OutputModelList.Clear();

                foreach (Definitions.CodeLock.CodeLockOutput o in OutputList)
                {
                    OutputModelList.Add(OutputModel.Import(o));
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {
                CodeText = "";
            }
        }

        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromComponentModel(value);
            try
            {
                if (value != null)
                {
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }






        #region COMMUNICATION TO COMPONENTMODEL

        //Übergibt DataPacket an das ComponentModel
        public void SendDataToComponentModel(SydefenDataPacket value)
        {
            LayerCommunicationFacade.Singleton.SendDataToModel(value);
            // Logged only after SendDataToModel returns. An exception from the send is not caught
            // here, so it skips the log entry and reaches the caller.
            LogUserAction("PINSend", "");
        }

        #endregion        

        /// <summary>
        /// Sends the current CodeText, as typed, as the Pin of a CodeLockPINTCDP tagged with this
        /// component's ID.
        /// </summary>
        public void CodeChange(string data)
        {
            CodeLockPINTCDP packet = new CodeLockPINTCDP();
            packet.ID = ID;
            packet.Pin = CodeText;
            SendDataToComponentModel(packet);
        }

        public void OutputListChanged()
        {
        }

        /// <summary>
        /// The keypad handlers below act only when this authorization check on Rights passes.
        /// </summary>
        private bool IsUsable()
        {
            return UsableAuthorization(Rights);
        }

        public void btn1_Click(object sender, RoutedEventArgs e)
        {
            HasUsableRight(Rights);
            if (IsUsable())
            {
                // Appends the clicked button's Content, so pressing a button whose content is 5
                // after 12 gives 125.
                CodeText += ((System.Windows.Controls.Button)sender).Content;
            }
        }

        public void btnClr_Click(object sender, RoutedEventArgs e)
        {
            HasUsableRight(Rights);
            if (IsUsable())
            {
                CodeText = "";
            }
        }

        public void btnOk_Click()
        {
            HasUsableRight(Rights);
            if (IsUsable())
            {
                CodeChange(CodeText);
                // Cleared after sending so the next entry starts empty. If the send throws, this
                // line is not reached.
                CodeText = "";
            }
        }

        #endregion

        #region Dispose
        public override void Dispose()
        {
            base.Dispose();
            // Removes the handler added in InitializeCodeLock, so language changes no longer reach
            // this instance.
            TranslatorDictionary.OnLanguageChanged -= TranslatorDictionary_OnLanguageChanged;
        }
        #endregion
    }

    #region InternClass

    /// <summary>
    /// Represents one output for editing. Name is fixed at import, while Code can change and is
    /// what SetNewPins encrypts.
    /// </summary>
    public class OutputModel : BindableObject
    {
        private string _Name = string.Empty;

        public string Name
        {
            get => _Name;
        }

        private string _Code = string.Empty;

        public string Code
        {
            get => _Code;
            set => _Code = value;
        }

        /// <summary>
        /// The constructor is private, so instances are created only through Import.
        /// </summary>
        private OutputModel(Sydefen.Definitions.CodeLock.CodeLockOutput output)
        {
            _Name = output.Name;
            _Code = output.Code;
        }

        public static OutputModel Import(Sydefen.Definitions.CodeLock.CodeLockOutput output)
        {
            return new OutputModel(output);
        }
    }

    #endregion
}
