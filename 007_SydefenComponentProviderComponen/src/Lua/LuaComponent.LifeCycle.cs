using System;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Colors;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Lua;
using Sydefen.Definitions.Multiconverter;

namespace Sydefen.ComponentProvider.Components.Lua
{
    /// <summary>
    /// The script component's life cycle as the runtime drives it: its settings and fixed shared
    /// properties (named as 038 describes them), a shared property for each channel (each element
    /// of an array channel), the start of the interpreter once all components are on, the
    /// settings the editor changes, and the cleanup when it is turned off.
    /// </summary>
    public partial class LuaComponent
    {
        #region Header markers
        /// <summary>
        /// The marker that opens the generated header of the script, in the comment form of the
        /// script's language.
        /// </summary>
        private string HeaderStartMarker
        {
            get { return IsPython() ? HeaderStartMarker_Python : HeaderStartMarker_Lua; }
        }

        private string HeaderEndMarker
        {
            get { return IsPython() ? HeaderEndMarker_Python : HeaderEndMarker_Lua; }
        }

        private bool IsPython()
        {
            ScriptInterpreterConfig cfg = _Property_ScriptInterpreterConfig;
            return cfg != null && cfg.Language == Language.Python;
        }
        #endregion Header markers

        #region Life cycle
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("Channels", typeof(LuaChannelList), 8, new LuaChannelList());
            AddProperty("ScriptInterpreterConfig", typeof(ScriptInterpreterConfig), 0, new ScriptInterpreterConfig());
            AddProperty("LuaCode", typeof(LuaCodeData), 0, new LuaCodeData { Code = _ExampleCode_Lua });
            AddProperty("CodeFile", typeof(string), 0, string.Empty);
            AddProperty("BuildInModules", typeof(string), 0, string.Empty);
            AddProperty("FontSize", typeof(int), 0, 10);
            AddProperty("ForeColor", typeof(ColorInfo), 0, new ColorInfo());
            AddProperty("BackColor", typeof(ColorInfo), 0, new ColorInfo());
            AddProperty("Utf8Encoding", typeof(bool), 0, true);
            AddProperty("CallAtInit", typeof(bool), 0, false);
            AddProperty("ReadNetValuesOnInit", typeof(bool), 0, false);
            AddProperty("DriverOnOff", typeof(bool), 0, true);
            AddProperty("Password", typeof(AuthPwd), 0, new AuthPwd());
            AddProperty("PasswordCrypted", typeof(string), 0, string.Empty);
            AddProperty("Trigger", typeof(Trigger), 0, Trigger.OnChange);
            AddProperty("CyclicTriggerInterval", typeof(int), 0, 0);
            AddProperty("ProcessingDelay", typeof(int), 0, 0);
            AddProperty("DelayTriggerDuringProcessing", typeof(bool), 0, false);
            AddProperty("ProcessingImplementation", typeof(ParalleProcessImplementation), 0, ParalleProcessImplementation.TaskClassWithCleanSolution);

            Type[] boolTypes = new Type[] { typeof(bool), typeof(DataPointBooleanValue) };
            Type[] numberTypes = new Type[] { typeof(int), typeof(double), typeof(DataPointValue) };
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", boolTypes, SPHandler_DebugVerbose, null, true);
            _spOutScriptRunning = SharedProperties.AddSharedProperty(GetID, "ScriptRunning", typeof(bool), null, true);
            _spOutScripFinished = SharedProperties.AddSharedProperty(GetID, "Finished", typeof(bool), null, true);
            _spOutScriptError = SharedProperties.AddSharedProperty(GetID, "Error", typeof(bool), null, true);
            _spOutScriptProcessDuration = SharedProperties.AddSharedProperty(GetID, "ScriptProcessDuration", typeof(int), null, true);
            _spInUpdateScriptCode = SharedProperties.AddSharedProperty(GetID, "UpdateScriptCode", boolTypes, SPHandler_UpdateScriptCode, null, true);
            _spInScriptCode = SharedProperties.AddSharedProperty(GetID, "ScriptCodeIn", new Type[] { typeof(string) }, SPHandler_ScriptCodeIn, null, true);
            _spOutScriptCode = SharedProperties.AddSharedProperty(GetID, "ScriptCodeOut", typeof(string), null, true);
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(bool), boolTypes, SPHandler_DriverOnOff, null, true);
            _spOutCyclicInterval = SharedProperties.AddSharedProperty(GetID, "SpCyclicInterval", typeof(int), numberTypes, SPHandler_CyclicInterval, null, true);
            _spOutProcessDelay = SharedProperties.AddSharedProperty(GetID, "SpProcessDelay", typeof(int), numberTypes, SPHandler_ProcessDelay, null, true);
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (LuaChannel channel in _Property_Channels.Values)
            {
                if (channel.NumberOfElements <= 1)
                {
                    SharedProperties.AddSharedProperty(GetID, channel.GetSpNameFromChannelName(-1), channel.GetTypeSending(), channel.GetTypeReceiving(), SpHandler_ValueReceived, null);
                }
                else
                {
                    for (int i = 0; i < channel.NumberOfElements; i++)
                    {
                        SharedProperties.AddSharedProperty(GetID, channel.GetSpNameFromChannelName(i), channel.GetTypeSending(), channel.GetTypeReceiving(), SpHandler_ValueReceived, null);
                    }
                }
            }
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (LuaChannel channel in _Property_Channels.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetSpNameFromChannelName(channel.NumberOfElements <= 1 ? -1 : 0));
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }

            compId = ID.ToString();
            compName = Name;
            // The password is kept encrypted with the script key; the code data carries it too,
            // so the code editor asks for it.
            _Property_Password.Pwd = Crypto.DecryptStringAES(_Property_PasswordCrypted, ScriptCodeCryptoKey) ?? string.Empty;
            if (_Property_Code != null)
            {
                _Property_Code.Pwd = _Property_Password.Pwd;
                _CodeToUse = _Property_Code.Code ?? string.Empty;
            }
            DriverActivated = _Property_DriverOnOff;
            LoadConfigValues();
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            _spInOutDriverOnOff.SendValue(DriverActivated);
            _spOutCyclicInterval.SendValue(_Property_CycclicTriggerIntervall);
            _spOutProcessDelay.SendValue(_Property_ProcessingDelay);
            if (DriverActivated)
            {
                Task.Factory.StartNew(() => InitLua());
            }
        }

        public override void TurnOff()
        {
            base.TurnOff();
            CleanUp(true);
        }

        public override void Dispose()
        {
            CleanUp(true);
            base.Dispose();
        }

        /// <summary>
        /// Stops what InitLua started: the cyclic timer, the trigger thread (it ends when
        /// StopRequested is set), the script's TCP server and client, the Python engine and the Lua
        /// state. final: the component is turned off, not only its driver.
        /// </summary>
        private void CleanUp(bool final)
        {
            StopRequested = true;
            _initialized = false;
            try
            {
                StopCyclicTimer();
                if (delayedScriptProcessingTimer != null)
                {
                    delayedScriptProcessingTimer.Stop();
                }
                TcpServer_Stop();
                TcpClient_Close();
                if (IsPython())
                {
                    DeinitializePython(AutoIncrementID);
                }
                lock (ScriptLock)
                {
                    if (_lua != null)
                    {
                        _lua.Dispose();
                        _lua = null;
                    }
                    _ScriptFunc = null;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Lua CleanUp: " + ex.Message);
            }
            if (!final)
            {
                PrintMessageToDebugSp("Driver stopped.", false, false);
            }
        }
        #endregion Life cycle

        #region Settings
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (result)
            {
                return true;
            }
            try
            {
                switch (sInternalPropertyName)
                {
                    case "Channels":
                        LuaChannelList channels = (LuaChannelList)value;
                        LuaChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SpHandler_ValueReceived, channels, _Property_Channels, ComponentCommunicationFacade.Singleton);
                        _Property_Channels.UnallowedNames = channels.UnallowedNames;
                        FillChannelMap();
                        break;
                    case "LuaCode":
                        LuaCodeData code = (LuaCodeData)value;
                        code.Pwd = _Property_Password.Pwd;
                        _Property_Code = code;
                        _CodeToUse = code.Code ?? string.Empty;
                        break;
                    case "Password":
                        AuthPwd pwd = value as AuthPwd;
                        if (pwd != null)
                        {
                            _Property_Password.Pwd = pwd.Pwd;
                            _Property_Code.Pwd = pwd.Pwd;
                            _Property_PasswordCrypted = Crypto.EncryptStringAES(pwd.Pwd, ScriptCodeCryptoKey);
                        }
                        break;
                    case "DriverOnOff":
                        _Property_DriverOnOff = Convert.ToBoolean(value);
                        break;
                    default:
                        SetValue(sInternalPropertyName, value);
                        break;
                }
                result = true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                SimpleTrace.Error(ex.ToString());
                result = false;
            }
            return result;
        }
        #endregion Settings
    }
}
