/*
 * Sets up and tears down the process-wide services the editor relies on: logging, logic and
 * command factories, the validator chain, loaded templates, parameter editors and validators, all
 * kept in static registries. Startup creates the single instance, runs Start, optionally registers
 * editors, and then adds validators to the chain that Start created. Shutdown reverses these steps
 * and clears the instance. Startup must run before any code reads those registries, and calling it
 * again first shuts the previous setup down. Separate static helpers read window appearance
 * settings from the UISettings configuration section and fall back to fixed defaults on any
 * failure.
 */
using LoggingFramework;
using SELDATRO.Editor;
using GarroNix;
using GarroNix.SELDATROLoader;
using GarroNix.SELDATROValidators;
using NorneRel;
using NorneRel.Validators;
using LorviTor;
using LorviTor.SELDATROValidatorInterfaces;
using Definitions;
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

namespace RenlaNor
{
    /// <summary>
    /// The main class sets up the framework
    /// </summary>
	public class UIFramework
	{
        #region Singleton pattern
        /// <summary>
        /// Holds the one live instance. It is null before Startup and after Shutdown, and replaced
        /// on each Startup.
        /// </summary>
        private static UIFramework s_instance;
        #endregion

        /// <summary>
        /// Returns the current instance without creating one, so it is null until Startup has run.
        /// </summary>
        public static UIFramework Singleton
        {
            get
            {
                return UIFramework.s_instance;
            }
        }

        /// <summary>
        /// Performs no setup, so an instance made directly registers nothing, because only Startup
        /// calls Start.
        /// </summary>
        public UIFramework()
		{
        }

        #region State handling
        /// <summary>
        /// Order matters: Start must come before RegisterValidators, because Start places the
        /// ValidatorChain in ValidatorRegistry and RegisterValidators then adds to it. With bWithUI
        /// false no parameter editors are registered, but validators still are.
        /// </summary>
        public static void Startup(string pathToTemplates, bool bWithUI)
        {
            // A repeated Startup first shuts the earlier instance down, so its editors and
            // registry entries are cleared before new ones are set.
            if (s_instance != null)
            {
                Shutdown();
            }
            s_instance = new UIFramework();
            s_instance.Start(pathToTemplates);
            if (bWithUI)
            {            
            s_instance.RegisterEditors();
            }
            s_instance.RegisterValidators();
        }

        /// <summary>
        /// With no live instance this does nothing. Editors and validators are removed before Stop
        /// clears the factories and templates, and the instance is nulled last so Singleton reports
        /// null afterwards.
        /// </summary>
        public static void Shutdown()
        {
            if (s_instance != null)
            {
                // Runs even when Startup was called with bWithUI false, so
                // ParameterEditorRegistry.ShutDown is reached whether or not editors were
                // registered.
                s_instance.UnregisterEditors();
                s_instance.UnregisterValidators();
                s_instance.Stop();
                s_instance = null;
            }
        }

        /// <summary>
        /// Each step writes a static registry that later code reads, and the validator chain must
        /// exist here because RegisterValidators extends it. An exception from the template load
        /// leaves Startup with s_instance already assigned and the later registration steps not
        /// run.
        /// </summary>
        private void Start(string pathToTemplates)
        {
            // setup logging
            string logFileName = Path.Combine(Path.GetTempPath(), "SELDATRO.log");

            // Replaces the global log target, so from here on logging elsewhere goes to
            // SELDATRO.log in the temp folder.
            LogService.Log = Logger.CreateSynchronizedFileLogger(logFileName, 0x100000);

            // setup factories
            LogicRegistry.LogicComandFactory = (ILogicComandFactory)new GarroNix.LogicComandFactory();
            // Stop nulls both factories again.
            LogicRegistry.LogicFactory = (ILogicFactory)new GarroNix.LogicFactory();

            // setup validators
            GarroNix.SELDATROValidators.ValidatorChain validator = new ValidatorChain();
            // Starts the chain with a single base Validator. RegisterValidators appends six more
            // when Startup continues.
            validator.Add(new GarroNix.SELDATROValidators.Validator());
            ValidatorRegistry.Validator = validator;

            // Load the templates
            ITemplateLoader loader = new XmlTemplateLoader(pathToTemplates);
            // The loaded set replaces BuildingBlocks wholesale; Stop sets it back to null.
            LogicRegistry.BuildingBlocks = loader.Load();

            LogicRegistry.Register(new NorneRel.NumberParameterManager());
        }

        /// <summary>
        /// Undoes Start by nulling the registry entries it set and emptying LogicRegistry's command
        /// listeners and visitors. This leaves the registries unset for a later Startup.
        /// </summary>
        private void Stop()
        {
            LogicRegistry.BuildingBlocks = null;

            // remove validator
            ValidatorRegistry.Validator = null;

            // remove factory
            LogicRegistry.LogicFactory = null;
            LogicRegistry.LogicComandFactory = null;
            LogicRegistry.ClearCommandListeners();
            LogicRegistry.ClearVisitors();
        }

        /// <summary>
        /// Registers the parameter editors
        /// </summary>
        private void RegisterEditors()
        {
            // Maps each template id to the editor used for its parameters. A new template id needs
            // an entry here before the registry knows an editor for it.
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdGate, new GateParameterEditor());
            // One instance is shared by all 45 And, Or and Xor variants with 2 to 16 inputs, so
            // any state it keeps is common to all of them. Every other template gets its own
            // editor object.
            LogicElementParameterEditor logicEditor = new LogicElementParameterEditor();
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdAnd2Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdAnd3Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdAnd4Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdAnd5Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdAnd6Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdAnd7Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdAnd8Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdAnd9Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdAnd10Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdAnd11Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdAnd12Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdAnd13Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdAnd14Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdAnd15Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdAnd16Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOr2Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOr3Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOr4Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOr5Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOr6Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOr7Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOr8Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOr9Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOr10Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOr11Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOr12Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOr13Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOr14Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOr15Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOr16Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdXor2Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdXor3Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdXor4Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdXor5Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdXor6Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdXor7Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdXor8Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdXor9Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdXor10Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdXor11Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdXor12Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdXor13Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdXor14Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdXor15Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdXor16Input, logicEditor);
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdInput, new InputParameterEditor());
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOutput, new OutputParameterEditor());
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdComparator, new ComparatorParameterEditor());
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdFilter, new FilterParameterEditor());
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdDelay, new DelayParameterEditor());
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdTimer, new TimerParameterEditor());
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdArithmeticOperation, new ArithmeticOperatorParameterEditor());
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdConverter, new ConveterParameterEditor());
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdActivator, new ActivatorParameterEditor());
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdSwitch, new SwitchParameterEditor());
            // The inverter is mapped to the editor for elements without parameters, and the RS
            // flip-flop below to a SimpleParameterEditor, rather than to dedicated editors.
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdInverter, new ElementWithoutParameterEditor());
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdMinMaxFinder, new MinMaxFinderParameterEditor());
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdText, new TextElementParameterEditor());
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdCounter, new CounterParameterEditor());
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdRsFlipFlop, new SimpleParameterEditor());
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdPidController, new PidControllerParameterEditor());
            ParameterEditorRegistry.Singleton.Register(TemplateDefinitions.TemplateIdOscillator, new OscillatorParameterEditor());
        }

        /// <summary>
        /// Unregisters the editors
        /// </summary>
        private void UnregisterEditors()
        {
            // Delegates removal of every editor registered above to the registry's static
            // ShutDown.
            ParameterEditorRegistry.ShutDown();
        }

        private void UnregisterValidators()
        {
            // Drops the whole chain: both the base Validator from Start and those
            // RegisterValidators added.
            ValidatorRegistry.Validator = null;
        }

        private void RegisterValidators()
        {
            // Relies on Start having just stored a chain in ValidatorRegistry.Validator, because
            // these calls use it without a null check. The six validators are appended after the
            // base Validator in the order written.
            ValidatorRegistry.Validator.Add(new PointInversionValidator());
            ValidatorRegistry.Validator.Add(new LinkingRulesValidator());
            ValidatorRegistry.Validator.Add(new NamingValidator());
            ValidatorRegistry.Validator.Add(new ParameterValidator());
            ValidatorRegistry.Validator.Add(new NameUniqueValidator());
            ValidatorRegistry.Validator.Add(new ActivatorValidator());
        }
	    #endregion State handling

        #region Form Windows Settings
        /// <summary>
        /// Returns FixedDialog unless the UISettings section has a non-empty FormBorderStyleFixed
        /// value that Enum.Parse accepts, matched case-insensitively; for example "fixedsingle"
        /// yields FixedSingle. A rejected value such as "Square", or a section that is not a
        /// NameValueCollection, throws inside the try and leaves the default.
        /// </summary>
        public static FormBorderStyle GetFormBorderStyleFixedWindows()
        {
            // Special settings of all windows -> Fixed size
            FormBorderStyle fbs = FormBorderStyle.FixedDialog;
            try
            {
                // GetConfig returns null when the section is absent, and the next check turns that
                // into the default.
                NameValueCollection settings = (NameValueCollection)ConfigurationSettings.GetConfig("UISettings");
                if (settings != null)
                {
                    // Null and empty both count as unset, so a key present with no text keeps the
                    // default instead of reaching Enum.Parse.
                    if ((settings["FormBorderStyleFixed"] != null) && (settings["FormBorderStyleFixed"] != ""))
                    {
                        fbs = (FormBorderStyle)Enum.Parse(typeof(FormBorderStyle), settings["FormBorderStyleFixed"], true);
                    }
                }
            }
            catch (Exception)
            {
                // Default will be used...
            }
            return fbs;
        }

        /// <summary>
        /// Same lookup as the fixed variant, but for the FormBorderStyleSizable key and defaulting
        /// to Sizable. For example "SizableToolWindow" gives that style, while an unparsable value
        /// gives Sizable.
        /// </summary>
        public static FormBorderStyle GetFormBorderStyleSizableWindows()
        {
            // Special settings of all windows -> Sizable
            FormBorderStyle fbs = FormBorderStyle.Sizable;
            try
            {
                NameValueCollection settings = (NameValueCollection)ConfigurationSettings.GetConfig("UISettings");
                if (settings != null)
                {
                    if ((settings["FormBorderStyleSizable"] != null) && (settings["FormBorderStyleSizable"] != ""))
                    {
                        fbs = (FormBorderStyle)Enum.Parse(typeof(FormBorderStyle), settings["FormBorderStyleSizable"], true);
                    }
                }
            }
            catch (Exception)
            {
                // Default will be used...
            }
            return fbs;
        }

        /// <summary>
        /// Reads ControlBoxActive through XmlConvert.ToBoolean, which accepts only "true", "false",
        /// "1" or "0" after trimming whitespace. So "0" yields false, while "False" or "yes" throw
        /// FormatException, are caught, and leave the default true.
        /// </summary>
        public static bool GetControlBoxSetting()
        {
            // Special settings of all windows -> Control box
            bool controlBoxActive = true;
            try
            {
                NameValueCollection settings = (NameValueCollection)ConfigurationSettings.GetConfig("UISettings");
                if (settings != null)
                {
                    if ((settings["ControlBoxActive"] != null) && (settings["ControlBoxActive"] != ""))
                    {
                        controlBoxActive = XmlConvert.ToBoolean(settings["ControlBoxActive"]);
                    }
                }
            }
            catch (Exception)
            {
                // Default will be used...
            }
            return controlBoxActive;
        }
        #endregion
    }
}
