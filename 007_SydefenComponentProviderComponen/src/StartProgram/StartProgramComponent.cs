/*
 * Starts an external program when SPInTrigger turns true, when a StartProgramPacket arrives from
 * the view model, or at start-up if AutoStart is set. For the trigger, ExcecuteOnServer (stored as
 * "ExcecuteLocally") picks where the program runs. If it is false, a StartProgramPacket is sent to
 * the view. If it is true, the program starts on the server, either as a child process from
 * Application and Parameter or through ProcessAsUser.Launch when CreateProcessWithUserContext is
 * set. Only child processes are kept in p, which TurnOff kills when ShutDownOnClose is set. New
 * parameter values and the lock state are forwarded to the view.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using System.Timers;
using Sydefen.ComponentUtils.NativeMethods;
using Sydefen.Definitions;
using Sydefen.Utils.Timers;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.DataPackets;
using Sydefen.Definitions.DataPoint;
using Sydefen.Component.Communication.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Persistency;
using Sydefen.ComponentModel.Definitions.Attributes;
using Sydefen.ComponentModel.Definitions.Attributes.PropertyTypes;
using Sydefen.Definitions.Enums;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.OSTools;

namespace Sydefen.ComponentProvider.Components.StartProgram
{
    [System.CLSCompliant(false)]
    public class StartProgramComponent : SydefenVisibleComponent
    {
        /// <summary>
        /// Holds the last process started by StartProgram. Each new start overwrites it, so TurnOff
        /// can reach only the most recent one. ProcessAsUser launches and client-side starts leave
        /// it unchanged.
        /// </summary>
        private Process p;

        /// <summary>
        /// Applikation die gestartet weren soll
        /// </summary>
        [PropertyTypeFileOpen("Aktualisierungsprogramm", "Programme|*.*", restrictToFileSystem: false)]
        [PropertyNameResourceID(90003, SydefenComponentGlobals.ASSEMBLY_NAME_AND_VERSION, false,
            "StartProgramComponent_Property_Application", "Application")]
        [PropertyCategoryResourceID(90001)]
        [PropertyDescriptionResourceID(90017)]
        [PropertyWatchFileChanges(true)]
        public string Application
        {
            // Empty by default. While it is empty, the trigger handler returns without starting
            // anything.
            get { return (string)GetValue("Application"); }
            set { SetValue("Application", value); }
        }

        /// <summary>
        /// Programm Parameter mit dem das Programm gestartet werden soll
        /// </summary>
        [PropertyNameResourceID(90004, SydefenComponentGlobals.ASSEMBLY_NAME_AND_VERSION, false,
            "StartProgramComponent_Property_Parameter", "Parameter")]
        [PropertyDescriptionResourceID(90016)]
        [PropertyCategoryResourceID(90001)]
        [PropertyWatchFileChanges(true)]
        [PropertyTypeParameterRequester()]
        public string Parameter
        {
            // Used as the command-line Arguments by StartProgram. SPInParameter can overwrite it
            // at runtime.
            get { return (string)GetValue("Parameter"); }
            set { SetValue("Parameter", value); }
        }

        /// <summary>
        /// Wenn true, wird das Programm direkt am Server gestartet. Wenn false, wird das Programm auf jedem WebServiceClient gestartet.
        /// </summary>
        [PropertyNameResourceID(90005, SydefenComponentGlobals.ASSEMBLY_NAME_AND_VERSION, false,
            "StartProgramComponent_Property_ExcecuteLocally", "ExcecuteLocally")]
        [PropertyDescriptionResourceID(90000)]
        [PropertyCategoryResourceID(90001)]
        [PropertyWatchFileChanges(true)]
        public bool ExcecuteOnServer
        {
            // The property name differs from its storage key "ExcecuteLocally". AddProperty,
            // TriggerValue and these accessors must all use that key, or the value will not load
            // or save. The default is true.
            get { return (bool)GetValue("ExcecuteLocally"); }
            set { SetValue("ExcecuteLocally", value); }
        }

        [PropertyNameResourceID(90007, SydefenComponentGlobals.ASSEMBLY_NAME_AND_VERSION, false,
          "StartProgramComponent_Property_ExecuteOnMobileDevice", "Execute on mobile client device")]
        [PropertyDescriptionResourceID(90008)]
        [PropertyCategoryResourceID(90001)]
        [PropertyWatchFileChanges(true)]
        public bool ExecuteOnMobileDevice
        {
            get { return (bool)GetValue("ExecuteOnMobileDevice"); }
            set { SetValue("ExecuteOnMobileDevice", value); }
        }

        /// <summary>
        /// Wenn der SydefenWebService im SystemUserKontext läuft, muss dieses Property auf true gesetzt werden, damit das Programm
        /// mit dem UserKontext des eingeloggten Users gestartet wird.
        /// </summary>
        [PropertyNameResourceID(90009, SydefenComponentGlobals.ASSEMBLY_NAME_AND_VERSION, false,
            "StartProgramComponent_Property_CreateProcessWithUserContext", "CreateProcessWithUserContext")]
        [PropertyDescriptionResourceID(90010)]
        [PropertyCategoryResourceID(90001)]
        [PropertyWatchFileChanges(true)]
        public bool CreateProcessWithUserContext
        {
            // On every server-side start, true sends the launch through ProcessAsUser.Launch
            // instead of StartProgram, so p is not updated.
            get { return (bool)GetValue("CreateProcessWithUserContext"); }
            set { SetValue("CreateProcessWithUserContext", value); }
        }

        [PropertyNameResourceID(90011, SydefenComponentGlobals.ASSEMBLY_NAME_AND_VERSION, false,
            "StartProgramComponent_Property_AutoStart", "AutoStart")]
        [PropertyDescriptionResourceID(90012)]
        [PropertyCategoryResourceID(90001)]
        [PropertyWatchFileChanges(true)]
        public bool AutoStart
        {
            // Read once, after all components are on, and it starts anything only when
            // ExcecuteOnServer is also true.
            get { return (bool)GetValue("AutoStart"); }
            set { SetValue("AutoStart", value); }
        }

        [PropertyNameResourceID(90013, SydefenComponentGlobals.ASSEMBLY_NAME_AND_VERSION, false,
            "StartProgramComponent_Property_ShutDownOnClose", "ShutDownOnClose")]
        [PropertyDescriptionResourceID(90014)]
        [PropertyCategoryResourceID(90001)]
        [PropertyWatchFileChanges(true)]
        public bool ShutDownOnClose
        {
            // Read in TurnOff. It can stop only a process held in p.
            get { return (bool)GetValue("ShutDownOnClose"); }
            set { SetValue("ShutDownOnClose", value); }
        }

        public StartProgramComponent()
            : base()
        {
            HasTextColorSp = true;
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // Registers seven configuration properties with their defaults. Each key must match
            // the strings used in GetValue/SetValue above and in the TriggerValue cases.
            this.AddProperty("Application", typeof(string),
                            PROPERTY_ATTRIBUTES.CONFIGURATION_PROPERTY_ATTRIBUTE, string.Empty);

            this.AddProperty("Parameter", typeof(string),
                PROPERTY_ATTRIBUTES.CONFIGURATION_PROPERTY_ATTRIBUTE, string.Empty);

            this.AddProperty("ExcecuteLocally", typeof(bool),
                PROPERTY_ATTRIBUTES.CONFIGURATION_PROPERTY_ATTRIBUTE, true);

            this.AddProperty("ExecuteOnMobileDevice", typeof(bool),
                PROPERTY_ATTRIBUTES.CONFIGURATION_PROPERTY_ATTRIBUTE, false);

            this.AddProperty("CreateProcessWithUserContext", typeof(bool),
                PROPERTY_ATTRIBUTES.CONFIGURATION_PROPERTY_ATTRIBUTE, false);

            this.AddProperty("AutoStart", typeof(bool),
                PROPERTY_ATTRIBUTES.CONFIGURATION_PROPERTY_ATTRIBUTE, false);

            this.AddProperty("ShutDownOnClose", typeof(bool),
                PROPERTY_ATTRIBUTES.CONFIGURATION_PROPERTY_ATTRIBUTE, false);

            _SharedProperties.AddSharedProperty(this.GetID, "SPInParameter", new System.Type[] { typeof(string) },
                SPReceiveHandler_Parameter, null, true);
            _SharedProperties.AddSharedProperty(this.GetID, "SPInTrigger", new System.Type[] { typeof(bool) },
                SPReceiveHandler_Trigger, null, true);
            // Lock accepts a plain bool and two data-point types at registration, but
            // SPHandler_Locked acts only on values whose runtime type passes IsBool.
            _SharedProperties.AddSharedProperty(this.GetID, "Lock", new System.Type[] { typeof(bool), typeof(DataPointBooleanValue), typeof(DataPoint1BitControlledValue) },
                SPHandler_Locked, null, true);
        }

        private void SendLockStateToViewModel(bool lockState)
        {
            // The packet carries only the component ID and the new lock state, and it goes out
            // through SendCommandToView. Failures are logged and not rethrown.
            LockCommandPacket CommandPacket = new LockCommandPacket()
            {
                ID = this.ID,
                LockState = lockState
            };
            try
            {
                LayerCommunicationFacade.Singleton.SendCommandToView(CommandPacket);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("TouchInput: " + ex.ToString());
            }
        }

        private void SPHandler_Locked(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // The default false is never sent. A value whose type fails IsBool sends nothing, and
            // a null value makes GetType throw, which the catch logs.
            bool lockState = false;
            try
            {
                if (SydefenTypeChecker.IsBool(value.GetType()))
                {
                    lockState = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    this.SendLockStateToViewModel(lockState);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPReceiveHandler_Parameter(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // The converted string is used only to check for null before anything is stored.
                var parameter = SydefenValueConverter.ConvertToStringDotNetType(value) as string;

                if (parameter != null)
                {
                    this.Parameter = value as string;

                    // When programs run on clients, the new parameter is also pushed to the view.
                    // With server execution it is only stored, and StartProgram reads it at the
                    // next start.
                    if (ExcecuteOnServer == false)
                    {
                        this.SendParameterToView((string)value);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPReceiveHandler_Trigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Checked before conversion, so with no Application set no value, not even true,
                // has any effect.
                if (string.IsNullOrEmpty(this.Application))
                {
                    return;
                }

                // A null result from the conversion and a false value both fall through without
                // starting anything.
                bool? status = SydefenValueConverter.ConvertToBoolean(value);

                if (status != null)
                {
                    if (status == true)
                    {
                        // Example: ExcecuteOnServer true, CreateProcessWithUserContext false and
                        // value true lead to StartProgram, whose Process replaces p. With
                        // ExcecuteOnServer false, a StartProgramPacket goes to the view instead.
                        switch (ExcecuteOnServer)
                        {
                            case true:
                                if (this.CreateProcessWithUserContext == true)
                                {
                                    StartProgramFromServer();
                                }
                                else
                                {
                                    p = this.StartProgram();
                                }
                                break;
                            case false:
                                StartProgramInClient();
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Methode wird nachdem alle Komponenten gestartet worden sind aufgerufen
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            try
            {
                // Nothing is started when ExcecuteOnServer is false, because this path never sends
                // a packet to the view.
                if (this.AutoStart == true)
                {
                    if (ExcecuteOnServer)
                    {
                        if (this.CreateProcessWithUserContext == true)
                        {
                            StartProgramFromServer();
                        }
                        else
                        {
                            p = this.StartProgram();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override void TurnOff()
        {
            base.TurnOff();
            try
            {
                // All three conditions must hold. Process.GetProcessById throws ArgumentException
                // if the process has already exited, and the catch logs it. The base TurnOff has
                // already run by then.
                if (this.ShutDownOnClose == true && this.ExcecuteOnServer && p != null)
                {
                    Process process = Process.GetProcessById(p.Id);
                    process.Kill();

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            base.DataReceivedFromViewModel(value);
            try
            {
                // A StartProgramPacket from the view model starts the program on the server,
                // whatever ExcecuteOnServer says. It uses the same choice between
                // ProcessAsUser.Launch and StartProgram. Other packet types get only the base
                // handling.
                if (value is StartProgramPacket)
                {
                    if (this.CreateProcessWithUserContext == true)
                    {
                        StartProgramFromServer();
                    }
                    else
                    {
                        p = this.StartProgram();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void StartProgramInClient()
        {
            // Client-side start: the packet carries only the component ID and no parameter.
            LayerCommunicationFacade.Singleton.SendDataToView(new StartProgramPacket(this.GetID()));
        }

        private void SendParameterToView(string value)
        {
            // The same packet type also carries parameter updates. ParameterChanged is what tells
            // such an update apart from a start request.
            LayerCommunicationFacade.Singleton.SendDataToView(new StartProgramPacket() { ID = this.GetID(), ParameterChanged = true, Parameter = value });
        }

        private void StartProgramFromServer()
        {
            // Only Application is passed, and no Process object comes back, so p stays as it was.
            // Exceptions are logged at debug level only.
            try
            {
                bool result = ProcessAsUser.Launch(this.Application);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private Process StartProgram()
        {
            // UseShellExecute false means FileName must be an executable, not a document opened by
            // file association. CreateNoWindow false lets a console program get its own window.
            // Exceptions from Process.Start, such as a missing file, reach the caller's catch.
            var startInfo = new ProcessStartInfo();
            startInfo.FileName = this.Application;
            startInfo.Arguments = this.Parameter;
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = false;
            startInfo.LoadUserProfile = true;

            return Process.Start(startInfo);
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // Own keys are tried only when the base returns false. A name not matched by any case
            // keeps false.
            bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (retVal == false)
            {
                switch (sInternalPropertyName)
                {
                    case "Application":
                        retVal = TriggerApplicationValue(value, ref errorMessage);
                        break;
                    case "Parameter":
                        retVal = TriggerParameterValue(value, ref errorMessage);
                        break;
                    case "ExcecuteLocally":
                        retVal = TriggerExcecuteLocallyValue(value, ref errorMessage);
                        break;
                    case "ExecuteOnMobileDevice":
                        retVal = this.TriggerExecuteOnMobileDevice(value, ref errorMessage);
                        break;
                    case "CreateProcessWithUserContext":
                        retVal = TriggerCreateProcessWithUserContext(value, ref errorMessage);
                        break;
                    case "ShutDownOnClose":
                        // A direct unbox accepts only a boxed bool. A string throws
                        // InvalidCastException, and null throws NullReferenceException. In both
                        // cases retVal is reset to false and the message is returned. The keys
                        // that go through Convert.ToBoolean also accept strings such as "true".
                        try
                        {
                            retVal = true;
                            ShutDownOnClose = (bool)value;
                        }
                        catch (Exception ex)
                        {
                            retVal = false;
                            errorMessage = ex.Message;
                        }
                        break;
                    // Same direct-unbox rule as ShutDownOnClose.
                    case "AutoStart":
                        try
                        {
                            retVal = true;
                            AutoStart = (bool)value;
                        }
                        catch (Exception ex)
                        {
                            retVal = false;
                            errorMessage = ex.Message;
                        }
                        break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Convert.ToBoolean maps null to false. An unparsable string throws FormatException, which
        /// is logged, and the method returns false with the message.
        /// </summary>
        private bool TriggerExecuteOnMobileDevice(object value, ref string errMsg)
        {
            var retVal = true;
            try
            {
                this.ExecuteOnMobileDevice = System.Convert.ToBoolean(value);
            }
            catch (Exception ex)
            {
                retVal = false;
                SimpleTrace.Error(ex.ToString());
                errMsg = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// A null or non-string value is ignored and still reports success. Only an exception from
        /// the setter returns false.
        /// </summary>
        private bool TriggerApplicationValue(object Value, ref string ErrorMessage)
        {
            bool retVal = true;
            try
            {
                string app = Value as string;
                if (app != null)
                {
                    this.Application = app;
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Same rule as TriggerApplicationValue: a null or non-string value leaves Parameter
        /// unchanged and reports success.
        /// </summary>
        private bool TriggerParameterValue(object Value, ref string ErrorMessage)
        {
            bool retVal = true;
            try
            {
                string parameter = Value as string;
                if (parameter != null)
                {
                    this.Parameter = parameter;
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// A null value converts to false, which sends later server-side starts to StartProgram
        /// instead of ProcessAsUser.Launch.
        /// </summary>
        private bool TriggerCreateProcessWithUserContext(object Value, ref string ErrorMessage)
        {
            bool retVal = true;
            try
            {
                this.CreateProcessWithUserContext = Convert.ToBoolean(Value);
            }
            catch (Exception ex)
            {
                retVal = false;
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Writes through the "ExcecuteLocally" key. A null value converts to false, which sends
        /// later trigger starts to the client path.
        /// </summary>
        private bool TriggerExcecuteLocallyValue(object Value, ref string ErrorMessage)
        {
            bool retVal = true;
            try
            {
                this.ExcecuteOnServer = Convert.ToBoolean(Value);
            }
            catch (Exception ex)
            {
                retVal = false;
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// The value packet holds only the ID and the visibility, and ClientId is not used.
        /// </summary>
        public override SydefenDataPacket GetActualValue(Int32 ClientId)
        {
            SydefenDataPacket CommandPacket = new SydefenDataPacket(this.ID);
            SetVisibility(CommandPacket);
            return CommandPacket;
        }
    }
}
