/*
 * Backs a clickable component that starts an external program, either in this process through
 * Process.Start or by sending a StartProgramPacket to the model. Settings live in registered
 * properties read and written through GetValue/SetValue. Two fields hold runtime state: bLocked,
 * the effective lock that combines the stored Locked setting with the user's rights, and p, the
 * last process started here. InitStaticProperties registers the properties every getter reads and
 * creates the commands; AfterLoad and AfterAllComponentsAreTurnedOn then recompute the lock.
 * Starts come from the click command, from AutoStart in TurnOn, or from a StartProgramPacket sent
 * by the model, and Dispose can kill the last local process.
 */
using System;
using System.Diagnostics;
using System.Windows;
using DevExpress.Xpf.Core.Commands;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Layer.Communication.Facade;

namespace Sydefen.ComponentProvider.ViewModelVisible.StartProgram
{
    public class StartProgramViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// Effective lock checked by the click handler. Every recompute sets it true while Locked
        /// is true and otherwise takes it from the rights check. The exception is
        /// TriggerLockedValue, which copies Locked straight in.
        /// </summary>
        private bool _bLocked;
        /// <summary>
        /// Argument string passed to the started process. InitStaticProperties and AfterLoad take
        /// it from Parameter. A StartProgramPacket with ParameterChanged replaces it without
        /// touching the stored Parameter.
        /// </summary>
        string _ActualParameter = string.Empty;

        #region Commands

        /// <summary>
        /// Runs HandleTriggerStartProgram. It is assigned in InitStaticProperties, so it stays null
        /// until that has run.
        /// </summary>
        public System.Windows.Input.ICommand RelayCommandTriggerStartProgram { get; private set; }

        /// <summary>
        /// Runs HandlePreviewMouseDown, which refreshes bLocked from the current rights.
        /// </summary>
        public System.Windows.Input.ICommand RelayCommandPreviewMouseDown { get; private set; }
        #endregion

        /// <summary>
        /// Unlike the properties below, this setter does not go through SetValue and raises no
        /// change notification.
        /// </summary>
        public bool bLocked
        {
            get => _bLocked;

            set => _bLocked = value;
        }

        #region Properties

        /// <summary>
        /// Stored lock setting, default false. While it is true, every recompute path leaves or
        /// forces bLocked true regardless of rights.
        /// </summary>
        public bool Locked
        {
            get
            {
                return (bool)GetValue("Locked");
            }
            set
            {
                SetValue("Locked", value);
            }
        }

        public string Application
        {
            get
            {
                return (string)GetValue("Application");
            }
            set
            {
                SetValue("Application", value);
            }
        }

        public string Parameter
        {
            get
            {
                return (string)GetValue("Parameter");
            }
            set
            {
                SetValue("Parameter", value);
            }
        }

        /// <summary>
        /// Reads and writes the stored property named ExcecuteLocally, which is registered with
        /// default true. A new component therefore sends starts to the model until that value is
        /// set to false. TriggerValue's ExcecuteLocally case writes this same stored value.
        /// </summary>
        public bool ExcecuteOnServer
        {
            get
            {
                return (bool)GetValue("ExcecuteLocally");
            }
            set
            {
                SetValue("ExcecuteLocally", value);
            }
        }

        public bool ChildWindow
        {
            get
            {
                return (bool)GetValue("ChildWindow");
            }
            set
            {
                SetValue("ChildWindow", value);
            }
        }

        public string ConfirmationMessage
        {
            get
            {
                return (string)GetValue("ConfirmationMessage");
            }
            set
            {
                SetValue("ConfirmationMessage", value);
            }
        }

        public string ConfirmationTitle
        {
            get
            {
                return (string)GetValue("ConfirmationTitle");
            }
            set
            {
                SetValue("ConfirmationTitle", value);
            }
        }

        public string Text
        {
            get
            {
                return (string)GetValue("Text");
            }
            set
            {
                SetValue("Text", value);
                // Text is the only property here that raises OnPropertyChanged itself after
                // SetValue.
                OnPropertyChanged("Text");
            }
        }

        public bool ExecuteOnMobileDevice
        {
            get { return (bool)GetValue("ExecuteOnMobileDevice"); }
            set { SetValue("ExecuteOnMobileDevice", value); }
        }

        public bool AutoStart
        {
            get { return (bool)GetValue("AutoStart"); }
            set { SetValue("AutoStart", value); }
        }

        public bool ShutDownOnClose
        {
            get { return (bool)GetValue("ShutDownOnClose"); }
            set { SetValue("ShutDownOnClose", value); }
        }

        #endregion

        #region Initialzation

        /// <summary>
        /// Registers the properties with their types and defaults, then derives runtime state from
        /// them. bLocked and _ActualParameter read Locked and Parameter only after these are
        /// registered. The commands are created last.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("Application", typeof(string), 0x200, string.Empty);
            AddProperty("Parameter", typeof(string), 0x200, string.Empty);
            AddProperty("ExcecuteLocally", typeof(bool), 0x200, true);
            AddProperty("ExecuteOnMobileDevice", typeof(bool), 0x200, true);
            AddProperty("AutoStart", typeof(bool), 0x200, false);
            AddProperty("ShutDownOnClose", typeof(bool), 0x200, false);
            AddProperty("ConfirmationMessage", typeof(string), 0x000, string.Empty);
            AddProperty("ConfirmationTitle", typeof(string), 0x000, string.Empty);
            AddProperty("ChildWindow", typeof(bool), 0x000, true);
            AddProperty("Text", typeof(string), 0x000, string.Empty);
            AddProperty("Locked", typeof(bool), 0x000, false);

            SetRightsActivationFlags();

            // Takes the stored lock as it is, without a rights check. AfterLoad and
            // AfterAllComponentsAreTurnedOn refine it later.
            bLocked = Locked;

            BackgroundBrush = SydefenBrushes.Blue;
            CornerRadius = 10;

            _ActualParameter = Parameter;
            

            RelayCommandTriggerStartProgram = new DelegateCommand<object>(HandleTriggerStartProgram);
            RelayCommandPreviewMouseDown = new DelegateCommand<object>(HandlePreviewMouseDown);
        }

        /// <summary>
        /// Stores the OnNormalClick and OnRightClick bits, combined, as a byte in the rights
        /// activation flags. It is called again in AfterLoad, so the flags are reapplied after
        /// loading.
        /// </summary>
        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = (byte)(EnumRightsActivationFlags.OnNormalClick | EnumRightsActivationFlags.OnRightClick);
        }

        /// <summary>
        /// Restores runtime state from stored values. _ActualParameter falls back to Parameter,
        /// dropping any value set by an earlier ParameterChanged packet. bLocked is then
        /// recomputed: with Locked false and rights failing UsableAuthorization it becomes true,
        /// and with Locked true it is true without any rights check.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            _ActualParameter = Parameter;
            SetRightsActivationFlags();

            bLocked = Locked;

            if (Locked == false)
            {
                if (IsUsable())
                {
                    bLocked = false;
                }
                else
                {
                    bLocked = true;
                }
            }
        }

        /// <summary>
        /// With AutoStart set, starts the program at turn-on, but only on the local path; with
        /// ExcecuteOnServer true nothing is sent to the model here. No lock, rights or confirmation
        /// check applies, and a failed start is only traced, so turn-on continues.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            try
            {
                if (AutoStart == true)
                {
                    if (ExcecuteOnServer == false)
                    {
                        p = StartProgram();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());                
            }
        }

        /// <summary>
        /// With ShutDownOnClose set and a local process recorded in p, kills that process before
        /// base disposal. Each start overwrites p, so only the most recent process is known. If
        /// that process has already exited, GetProcessById throws; the catch traces it and
        /// base.Dispose still runs.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (ShutDownOnClose == true)
                {
                    if (ExcecuteOnServer == false && p != null)
                    {
                        Process StartedProcess = Process.GetProcessById(p.Id);
                        StartedProcess.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());                
            }

            base.Dispose();
        }

        /// <summary>
        /// Same lock recompute as in AfterLoad, done again once all components are turned on.
        /// </summary>
        public override void AfterAllComponentsAreTurnedOn()
        {
            base.AfterAllComponentsAreTurnedOn();
            bLocked = Locked;

            if (Locked == false)
            {
                if (IsUsable())
                {
                    bLocked = false;
                }
                else
                {
                    bLocked = true;
                }
            }
        }

        #endregion



        #region Command

        #region Controller-Model

        /// <summary>
        /// Click path. Each guard ends the handler silently: failing rights, the effective lock
        /// being set, or a blank or whitespace-only Application. After that comes an optional
        /// Yes/No confirmation, then either a packet to the model or a local start, each logged as
        /// a user action with the application name. Any exception, including a failed
        /// Process.Start, is traced and swallowed.
        /// </summary>
        private void HandleTriggerStartProgram(object o)
        {
            try
            {
                if (!IsUsable())
                {
                    return;
                }

                if (bLocked == true)
                    return;

                if (string.IsNullOrEmpty(Application.Trim()))
                {
                    return;
                }

                // The dialog appears when either text is non-blank. For example, title "Start"
                // with an empty message still asks, showing an empty message; if both are blank,
                // the dialog is skipped.
                if (!string.IsNullOrEmpty(ConfirmationTitle.Trim()) || !string.IsNullOrEmpty(ConfirmationMessage.Trim()))
                {
                    MessageBoxResult result = MessageBox.Show(ConfirmationMessage, ConfirmationTitle, MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.No)
                    {
                        return;
                    }
                }
                
                // The server path hands the start to the model by this component's ID. Nothing is
                // started in this process, and p keeps its previous value.
                if(ExcecuteOnServer)
                {
                    StartProgramOnServer();
                    LogUserAction("StartProgramOnServer", Application.ToString());
                }
                else
                {
                    p=StartProgram();
                    LogUserAction("StartProgramLocally", Application.ToString());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());                
            }

        }

        /// <summary>
        /// Acts only when Locked is false. It runs HasUsableRight on Rights, then SetLockState
        /// recomputes bLocked, so the effective lock reflects the user's rights at the moment of
        /// the press. When Locked is true, bLocked is left as it is.
        /// </summary>
        private void HandlePreviewMouseDown(object o)
        {
            if (Locked == false)
            {
                HasUsableRight(Rights);

                SetLockState();
            }
        }

        private void StartProgramOnServer()
        {
                LayerCommunicationFacade.Singleton.SendDataToModel(new StartProgramPacket(ID));
        }
        #endregion

        #region Command from ComponentModel

        /// <summary>
        /// Handles LockCommandPacket, matched by exact type, so a derived packet type is not
        /// handled here. Locking forces bLocked true. Unlocking sets bLocked from
        /// UsableAuthorization, so rights that fail give bLocked true even though Locked is now
        /// false. Other packet types reach only the base handler.
        /// </summary>
        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromComponentModel(value);
            if (value != null)
            {
                try
                {
                    if (value.GetType() == typeof(LockCommandPacket))
                    {
                        LockCommandPacket packet = (LockCommandPacket)value;
                        Locked = packet.LockState;
                        if (Locked == false)
                        {
                            bLocked = !UsableAuthorization(Rights);
                        }
                        else
                        {
                            bLocked = Locked;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());                    
                }
            }
        }


        /// <summary>
        /// Visibility is applied for every packet before anything else. Application is checked
        /// without trimming, so a value of " " passes here although the click handler rejects it. A
        /// StartProgramPacket either updates _ActualParameter, with null taken as empty, and
        /// returns, or starts the program locally. Unlike the click path, this path checks neither
        /// lock nor rights and asks for no confirmation.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            SetVisibility(value.Visible);

            if (string.IsNullOrEmpty(Application))
            {
                return;
            }

            StartProgramPacket packet = value as StartProgramPacket;
            SetVisibility(value.Visible);
            if (packet != null)
            {
                if (packet.ParameterChanged == true)
                {
                    _ActualParameter = (packet.Parameter == null) ? string.Empty : packet.Parameter;
                    return;
                }

                p = StartProgram();
            }
        }

        /// <summary>
        /// Builds the start info from Application and _ActualParameter with CreateNoWindow set, and
        /// returns what Process.Start returns; callers store it in p. Process.Start can return null
        /// when no new process is started, and Dispose checks p for null before using it.
        /// </summary>
        private Process StartProgram()
        {
            var processInfo = new ProcessStartInfo();
            processInfo.FileName = Application;
            processInfo.Arguments = _ActualParameter;
            processInfo.CreateNoWindow = true;

            return System.Diagnostics.Process.Start(processInfo);
        }
        #endregion

        #region Trigger Elements

        /// <summary>
        /// Sets a property by name at runtime. The base gets the first chance; only names it
        /// rejects are handled here, and an unknown name keeps the base's false. The string cases
        /// ignore a non-string value but still report success. The Convert.ToBoolean cases accept
        /// "true", unlike ShutDownOnClose and AutoStart.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool blnRet = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            if (blnRet == false)
            {
                switch (sInternalPropertyName)
                {
                    case "Application":
                        {
                            blnRet = TriggerApplicationValue(Value, ref ErrorMessage);
                        }
                        break;

                    case "Parameter":
                        {
                            blnRet = TriggerParameterValue(Value, ref ErrorMessage);
                        }
                        break;

                    case "ExcecuteLocally":
                        {
                            blnRet = TriggerExcecuteLocallyValue(Value, ref ErrorMessage);
                        }
                        break;

                    case "ExecuteOnMobileDevice":
                        {
                            blnRet = TriggerExecuteOnMobileDevice(Value, ref ErrorMessage);
                        }
                        break;

                    case "ConfirmationMessage":
                        {
                            blnRet = TriggerConfirmationMessageValue(Value, ref ErrorMessage);
                        }
                        break;

                    case "ConfirmationTitle":
                        {
                            blnRet = TriggerConfirmationTitleValue(Value, ref ErrorMessage);
                        }
                        break;
                    case "ChildWindow":
                        {
                            blnRet = TriggerChildWindowValue(Value, ref ErrorMessage);
                        }
                        break;

                    case "Text":
                        {
                            blnRet = TriggerTextValue(Value, ref ErrorMessage);
                        }
                        break;

                    case "Locked":
                        {
                            blnRet = TriggerLockedValue(Value, ref ErrorMessage);
                        }
                        break;

                    // This is a plain unbox cast, so only a boxed bool works. The string "true"
                    // fails with InvalidCastException, and the case returns false with that
                    // message.
                    case "ShutDownOnClose":
                        try
                        {
                            blnRet = true;
                            ShutDownOnClose = (bool)Value;
                        }
                        catch (Exception ex)
                        {
                            blnRet = false;
                            ErrorMessage = ex.Message;
                        }
                        break;

                    case "AutoStart":
                        try
                        {
                            blnRet = true;
                            AutoStart = (bool)Value;
                        }
                        catch (Exception ex)
                        {
                            blnRet = false;
                            ErrorMessage = ex.Message;
                        }
                        break;
                }
            }

            return blnRet;
        }

        /// <summary>
        /// Returns true even when Value is not a string, for example 42, and leaves Application
        /// unchanged. It returns false only if the assignment throws.
        /// </summary>
        private bool TriggerApplicationValue(object Value, ref string ErrorMessage)
        {
            bool blnRet = true;

            try
            {
                string sValue = Value as string;
                if (sValue != null)
                {
                    Application = sValue;
                }
            }
            catch (Exception ex)
            {
                blnRet = false;
                SimpleTrace.Error(ex.ToString());                
                ErrorMessage = ex.Message;
            }

            return blnRet;
        }

        private bool TriggerParameterValue(object Value, ref string ErrorMessage)
        {
            bool blnRet = true;

            try
            {
                string sValue = Value as string;
                if (sValue != null)
                {
                    Parameter = sValue;
                }
            }
            catch (Exception ex)
            {
                blnRet = false;
                SimpleTrace.Error(ex.ToString());                
                ErrorMessage = ex.Message;
            }

            return blnRet;
        }

        /// <summary>
        /// Convert.ToBoolean accepts a bool, a number (0 is false, anything else true), null
        /// (false) and the strings "true" and "false". Anything else, such as "yes", throws, and
        /// the method returns false with the message. The result goes to ExcecuteOnServer, which
        /// uses this same stored name.
        /// </summary>
        private bool TriggerExcecuteLocallyValue(object Value, ref string ErrorMessage)
        {
            bool blnRet = true;

            try
            {
                bool bValue = System.Convert.ToBoolean(Value);
                ExcecuteOnServer = bValue;
            }
            catch (Exception ex)
            {
                blnRet = false;
                SimpleTrace.Error(ex.ToString());                
                ErrorMessage = ex.Message;
            }

            return blnRet;
        }

        private bool TriggerExecuteOnMobileDevice(object value, ref string errMsg)
        {
            bool blnRet = true;

            try
            {
                bool bValue = System.Convert.ToBoolean(value);
                ExecuteOnMobileDevice = bValue;
            }
            catch (Exception ex)
            {
                blnRet = false;
                SimpleTrace.Error(ex.ToString());                
                errMsg = ex.Message;
            }

            return blnRet;
        }

        private bool TriggerConfirmationMessageValue(object Value, ref string ErrorMessage)
        {
            bool blnRet = true;

            try
            {
                string sValue = Value as string;
                if (sValue != null)
                {
                    ConfirmationMessage = sValue;
                }
            }
            catch (Exception ex)
            {
                blnRet = false;
                SimpleTrace.Error(ex.ToString());                
                ErrorMessage = ex.Message;
            }

            return blnRet;
        }

        private bool TriggerConfirmationTitleValue(object Value, ref string ErrorMessage)
        {
            bool blnRet = true;

            try
            {
                string sValue = Value as string;
                if (sValue != null)
                {
                    ConfirmationTitle = sValue;
                }
            }
            catch (Exception ex)
            {
                blnRet = false;
                SimpleTrace.Error(ex.ToString());                
                ErrorMessage = ex.Message;
            }

            return blnRet;
        }

        private bool TriggerChildWindowValue(object Value, ref string ErrorMessage)
        {
            bool blnRet = true;

            try
            {
                bool bValue = System.Convert.ToBoolean(Value);
                ChildWindow = bValue;
            }
            catch (Exception ex)
            {
                blnRet = false;
                SimpleTrace.Error(ex.ToString());                
                ErrorMessage = ex.Message;
            }

            return blnRet;
        }

        private bool TriggerTextValue(object Value, ref string ErrorMessage)
        {
            bool blnRet = true;

            try
            {
                string sValue = Value as string;
                if (sValue != null)
                {
                    Text = sValue;
                }
            }
            catch (Exception ex)
            {
                blnRet = false;
                SimpleTrace.Error(ex.ToString());                
                ErrorMessage = ex.Message;
            }

            return blnRet;
        }

        /// <summary>
        /// Copies the new Locked value straight into bLocked without a rights check. Unlocking here
        /// therefore clears the effective lock until the next recompute, although the click handler
        /// still checks IsUsable on its own.
        /// </summary>
        private bool TriggerLockedValue(object Value, ref string ErrorMessage)
        {
            bool blnRet = true;

            try
            {
                bool bValue = System.Convert.ToBoolean(Value);
                Locked = bValue;
                bLocked = Locked;
            }
            catch (Exception ex)
            {
                blnRet = false;
                SimpleTrace.Error(ex.ToString());                
                ErrorMessage = ex.Message;
            }

            return blnRet;

        }

        

        #endregion

        #region Authorization

        /// <summary>
        /// Rights check used by each lock recompute and by the first click guard.
        /// </summary>
        private bool IsUsable()
        {
            return UsableAuthorization(Rights);
        }

        /// <summary>
        /// Login variant of the rights check; it returns false whenever Locked is true.
        /// </summary>
        private bool IsUsableWithLogin()
        {
            bool retVal = false;

            if (Locked == false)
            {
                retVal = UsableAuthorizationWithLogin(Rights);
            }

            return retVal;
        }

        /// <summary>
        /// Recompute used on mouse press. It leaves bLocked untouched while Locked is true and
        /// otherwise sets it to the inverse of IsUsable.
        /// </summary>
        private void SetLockState()
        {
            if (Locked == false)
            {
                if (IsUsable())
                {
                    bLocked = false;
                }
                else
                {
                    bLocked = true;
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Last process started locally, from a click, AutoStart or a StartProgramPacket. A start
        /// that throws leaves the previous value in place. Dispose kills only this process, and
        /// only when ShutDownOnClose is set.
        /// </summary>
        Process p;
    }
}
