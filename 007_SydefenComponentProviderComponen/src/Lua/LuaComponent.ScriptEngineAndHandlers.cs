/*
 * Runs a user script each time the component is triggered and passes channel values in and out of
 * it. Scripts run as Lua through NLua; the code also converts Python values and starts a Python
 * environment. InitLua prepares the component: it loads the code, initializes channels, restores
 * persisted script variables, starts the cyclic timer and trigger thread, and may call the script
 * once. CallScript_Lua builds a fresh Lua state for every run. It publishes trigger flags, input
 * values and output values as globals, runs ScriptFunc, and reads the output globals back into a
 * dictionary. Shared-property handlers change verbose mode, script code, cyclic interval,
 * processing delay and driver on/off, and script code on the ports is AES-encrypted with
 * ScriptCodeCryptoKey.
 */
using Sydefen.Definitions.Network;
using NLua;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Timer = System.Timers.Timer;
using Sydefen.Definitions.Lua;
using Sydefen.ComponentProvider.Components.Lua.AreaGraph;
using Sydefen.Definitions.Info;
using Sydefen.ComponentProvider.Components.ScriptInterpreter;

namespace Sydefen.ComponentProvider.Components.Lua
{
    public partial class LuaComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Key for the AES encryption of script code on the code ports. For code files it is joined
        /// with the configured password.
        /// </summary>
        private const string ScriptCodeCryptoKey = "<SCRIPT_CODE_KEY>";

        /// <summary>
        /// Turns a value from the Python runtime into a plain .NET value. It tries typed
        /// conversions in a fixed order, then parses the text form, then tries tuple-to-array. If
        /// all of these fail it returns the PyObject itself, and non-Python values are returned
        /// directly or as their ToString().
        /// </summary>
        public static object ConvertPythonObject(dynamic pyValue)
        {
            // A null reference and Python None both map to null.
            if (pyValue == null)
                return null;

            if (pyValue is Python.Runtime.PyObject pyObj)
            {
                if (pyObj.IsNone())
                    return null;

                // 1) Versuche verschiedene .NET-Typen
                if (pyObj.GetPythonType().ToString() == "<class 'bool'>")
                {
                    // The Python bool type is checked before the integer attempts, so that a
                    // Python True comes back as a .NET bool.
                    try { return pyObj.As<bool>(); } catch { }
                }
                // Each attempt swallows its exception, and the first one that succeeds decides the
                // result. Ints are tried before longs and doubles so the narrowest fitting numeric
                // type is returned.
                try { return pyObj.As<int>(); } catch { }
                try { return pyObj.As<long>(); } catch { }
                try { return pyObj.As<double>(); } catch { }
                try { return pyObj.As<bool>(); } catch { }
                try { return pyObj.As<string>(); } catch { }

                // 2) Fallback: String via ToString()
                string s = pyObj.ToString();

                // The text form is parsed as long, then double, then bool. For example, "42" gives
                // long 42, "4.5" gives double 4.5 and "True" gives bool true.
                if (long.TryParse(s, out long l))
                    return l;
                if (double.TryParse(s, out double d))
                    return d;
                if (bool.TryParse(s, out bool b))
                    return b;

                // 3) tuple → array
                try
                {
                    // The dynamic cast to object[] throws for anything that is not
                    // array-convertible. The catch below then moves on to the final fallback.
                    object[] arr = (object[])pyValue;     // geht, wenn Python tuple ist
                    var list = new List<object>();

                    // Elements are converted recursively, so nested tuples become nested object
                    // arrays.
                    foreach (var item in arr)
                        list.Add(ConvertPythonObject(item));

                    return list.ToArray();
                }
                catch { }

                // 4) Nichts hat funktioniert → Pythonobjekt zurückgeben
                return pyObj;
            }

            // 5) Andere .NET-Native Werte direkt zurückgeben
            if (pyValue is int || pyValue is double || pyValue is bool || pyValue is string)
                return pyValue;

            // 6) Letzter Fallback – zu String casten
            return pyValue.ToString();
        }

        /// <summary>
        /// Calls the Lua script
        /// </summary>
        /// <returns>Indicator if calling was succesful</returns>
        private bool CallScript_Lua(Dictionary<string, List<int>> triggerChannels, out Dictionary<string, object> returnValues)
        {
            // Stays false unless the script ran and every non-ignored output could be read back.
            bool res_ok = false;
            // Always assigned before any early return, so callers get an empty dictionary rather
            // than null on failure.
            returnValues = new Dictionary<string, object>();

            try
            {
                // Every call creates its own Lua state and disposes it at the end, so no Lua
                // globals carry over from one run to the next. Persistence has to go through the
                // component object.
                _lua = null;

                try
                {
                    _lua = new NLua.Lua();
                    // Optional UTF-8 string encoding for the Lua state, controlled by a component
                    // property.
                    if (_Property_Utf8Encoding)
                        _lua.State.Encoding = Encoding.UTF8;
                }
                catch (Exception e)
                {
                    PrintMessageToDebugSp("Exception creating the LUA instance: " + e.Message, true, false);
                    // Without a Lua state nothing can run, so the call reports failure right away.
                    return false;
                }

                try
                {
                    // Each special trigger is exposed as a boolean global that is true only when
                    // its name is a key of triggerChannels. A null triggerChannels makes all of
                    // them false.
                    _lua[SpecialName_TriggeredByInit] = (triggerChannels != null && triggerChannels.ContainsKey(SpecialName_TriggeredByInit));
                    _lua[SpecialName_TriggeredByCyclic] = (triggerChannels != null && triggerChannels.ContainsKey(SpecialName_TriggeredByCyclic));
                    _lua[SpecialName_TriggeredByTcpServerClientConnected] = (triggerChannels != null && triggerChannels.ContainsKey(SpecialName_TriggeredByTcpServerClientConnected));
                    _lua[SpecialName_TriggeredByTcpServerClientDisconnected] = (triggerChannels != null && triggerChannels.ContainsKey(SpecialName_TriggeredByTcpServerClientDisconnected));
                    _lua[SpecialName_TriggeredByTcpServerDataReceived] = (triggerChannels != null && triggerChannels.ContainsKey(SpecialName_TriggeredByTcpServerDataReceived));
                    _lua[SpecialName_TriggeredByTcpClientConnected] = (triggerChannels != null && triggerChannels.ContainsKey(SpecialName_TriggeredByTcpClientConnected));
                    _lua[SpecialName_TriggeredByTcpClientDisconnected] = (triggerChannels != null && triggerChannels.ContainsKey(SpecialName_TriggeredByTcpClientDisconnected));
                    _lua[SpecialName_TriggeredByTcpClientDataReceived] = (triggerChannels != null && triggerChannels.ContainsKey(SpecialName_TriggeredByTcpClientDataReceived));

                    // Any error while seeding inputs or outputs clears this flag, and then the
                    // script is not executed at all.
                    bool res_setInputValues = true;
                    // First pass: publishes the previous values (LastValue) and the trigger flags.
                    // It must run before the second pass, which overwrites LastValue with the
                    // current values.
                    foreach (string channelName in _inputs.Keys)
                    {
                        try
                        {
                            // A scalar channel gets the globals <name>_lastValue and
                            // <name>_triggered.
                            if (_inputs[channelName].NumberOfElements == 1)
                            {
                                _lua[channelName + "_lastValue"] = _inputs[channelName].LastValue;
                                if (triggerChannels != null && triggerChannels.ContainsKey(channelName))
                                {
                                    _lua[channelName + "_triggered"] = true;
                                }
                                else
                                {
                                    _lua[channelName + "_triggered"] = false;
                                }
                            }
                            else
                            {
                                // An array channel gets the arrays <name>, <name>_lastValue and
                                // <name>_triggered, plus <name>_count. For example, channel T with
                                // 3 elements and triggerChannels["T"] = [1] gives T_triggered =
                                // {false, true, false} and T_arrayElementTriggered = true.
                                _lua[channelName] = new object[_inputs[channelName].NumberOfElements];
                                _lua[channelName + "_count"] = _inputs[channelName].NumberOfElements;
                                _lua[channelName + "_lastValue"] = new object[_inputs[channelName].NumberOfElements];
                                _lua[channelName + "_triggered"] = new object[_inputs[channelName].NumberOfElements];

                                bool arrayElementTriggered = false;
                                for (int i = 0; i < _inputs[channelName].NumberOfElements; i++)
                                {
                                    // LastValue is null on the first run after init, because
                                    // InitLua resets it. In that case every _lastValue element is
                                    // nil.
                                    if (_inputs[channelName].LastValue != null)
                                    {
                                        ((object[])_lua[channelName + "_lastValue"])[i] = ((object[])_inputs[channelName].LastValue)[i];
                                    }
                                    else
                                    {
                                        ((object[])_lua[channelName + "_lastValue"])[i] = null;
                                    }
                                    // An element counts as triggered only if its index is in the
                                    // list for that channel. A channel key with an empty list
                                    // marks no element.
                                    if (triggerChannels != null && triggerChannels.ContainsKey(channelName) && triggerChannels[channelName].Contains(i))
                                    {
                                        ((object[])_lua[channelName + "_triggered"])[i] = true;
                                        arrayElementTriggered = true;
                                    }
                                    else
                                    {
                                        ((object[])_lua[channelName + "_triggered"])[i] = false;
                                    }
                                }
                                _lua[channelName + "_arrayElementTriggered"] = arrayElementTriggered;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The loop still goes on with the remaining inputs so that every
                            // faulty channel gets logged.
                            res_setInputValues = false;
                            PrintMessageToDebugSp("Error during processing of input " + channelName + ": " + ExceptionHelper.GetaAllMessages(ex), true, false);
                        }
                    }

                    // Second pass: exposes the current value under the channel name itself and
                    // copies it into LastValue. The next run then sees it as <name>_lastValue.
                    foreach (string channelName in _inputs.Keys)
                    {
                        if (_inputs[channelName].NumberOfElements == 1)
                        {
                            // Uses the channel's _currentValue field directly.
                            _lua[channelName] = _inputs[channelName]._currentValue;
                            _inputs[channelName].LastValue = _inputs[channelName]._currentValue;
                        }
                        else
                        {
                            _lua[channelName] = new object[_inputs[channelName].NumberOfElements];
                            _inputs[channelName].LastValue = new object[_inputs[channelName].NumberOfElements];

                            // Array elements are copied one by one into both the Lua array and a
                            // newly allocated LastValue array.
                            for (int i = 0; i < _inputs[channelName].NumberOfElements; i++)
                            {
                                ((object[])_lua[channelName])[i] = ((object[])_inputs[channelName]._currentValue)[i];
                                ((object[])_inputs[channelName].LastValue)[i] = ((object[])_inputs[channelName]._currentValue)[i];
                            }
                        }
                    }
                    // Signalled once the current input values have been copied out for this run.
                    inputCurrentValueSyncObject.Set();

                    // Outputs are seeded with their last value, so a script that does not assign
                    // an output hands back its previous value unchanged.
                    foreach (string channelName in _outputs.Keys)
                    {
                        try
                        {
                            // set current values
                            if (_outputs[channelName].NumberOfElements == 1)
                            {
                                // With ReflectExternalValues, the output first takes the current
                                // network value of its mapped shared property. This happens only
                                // if the property exists and has a NETID above zero.
                                if (_outputs[channelName].ReflectExternalValues)
                                {
                                    SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(_outputs[channelName], -1));
                                    if (sp != null && sp.NETID > 0)
                                    {
                                        _outputs[channelName].SetLastValue(sp.GetCurrentNetValue(), -1);
                                        // A value whose direct base type is DataPointValue is
                                        // turned into a plain bool, number or string by
                                        // GetCastedValue before Lua sees it.
                                        if (_outputs[channelName].LastValue != null && _outputs[channelName].LastValue.GetType().BaseType == typeof(DataPointValue))
                                        {
                                            _outputs[channelName].LastValue = GetCastedValue((DataPointValue)_outputs[channelName].LastValue);
                                        }
                                    }
                                }

                                // For scalar outputs the global is the possibly refreshed
                                // LastValue, which may be null.
                                _lua[channelName] = _outputs[channelName].LastValue;
                            }
                            else
                            {
                                // Array outputs always get the array global and <name>_count. The
                                // elements are filled only when a LastValue array exists, and stay
                                // nil otherwise.
                                _lua[channelName] = new object[_outputs[channelName].NumberOfElements];
                                _lua[channelName + "_count"] = _outputs[channelName].NumberOfElements;

                                if (_outputs[channelName].LastValue != null)
                                {
                                    for (int i = 0; i < _outputs[channelName].NumberOfElements; i++)
                                    {
                                        // External values are reflected per element, using the
                                        // shared property name built for index i.
                                        if (_outputs[channelName].ReflectExternalValues)
                                        {
                                            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(_outputs[channelName], i));
                                            if (sp != null && sp.NETID > 0)
                                            {
                                                _outputs[channelName].SetLastValue(sp.GetCurrentNetValue(), i);
                                                object o = _outputs[channelName].GetLastValue(i);
                                                if (o != null && o.GetType().BaseType == typeof(DataPointValue))
                                                {
                                                    _outputs[channelName].SetLastValue(GetCastedValue((DataPointValue)o), i);
                                                }
                                            }
                                        }
                                        ((object[])_lua[channelName])[i] = ((object[])_outputs[channelName].LastValue)[i];
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing output seed also prevents the script from running, just
                            // like a failing input.
                            res_setInputValues = false;
                            PrintMessageToDebugSp("Error during preservation of output " + channelName + ": " + ExceptionHelper.GetaAllMessages(ex), true, false);
                        }
                    }

                    // Becomes true only when ScriptFunc was found and its call returned without an
                    // exception.
                    bool ok = false;
                    if (res_setInputValues)
                    {
                        object[] res2 = null;
                        try
                        {
                            // The ignore list is reset before each run. The script can fill it
                            // through sydefenComponent, and outputs named in it are left out of
                            // the return values.
                            ignoreOutputsAtScriptEnd = new List<string>();
                            // The code text must contain the literal "ScriptFunc()". Empty code,
                            // or code without that text, skips the run and reports failure.
                            if (string.IsNullOrEmpty(_CodeToUse) || !_CodeToUse.Contains("ScriptFunc()"))
                            {
                                PrintMessageToDebugSp("No ScriptFunc() entry point found in script. Skipping processing.", true, true);
                                return false;
                            }

                            // The CLR package is loaded before DoString so the top-level chunk can
                            // already use CLR imports. The component is then exposed as the global
                            // sydefenComponent. The chunk runs and defines ScriptFunc, which is
                            // looked up and called with no arguments.
                            string s = _CodeToUse;
                            // 1) CLR darf im ersten DoString schon aktiv sein
                            _lua.LoadCLRPackage();

                            // 2) Objekt erzeugen & in Lua verfügbar machen
                            _lua["sydefenComponent"] = this;

                            // 3) Chunk ausführen
                            _lua.DoString(s, "chunk");

                            //Inhalt sollte die ScriptFunc() (implizit die aufgerufene Parameter-Funtion) sein

                            _ScriptFunc = _lua["ScriptFunc"] as LuaFunction;
                            // ScriptFunc is null when the chunk left no global function of that
                            // name, for example when it was declared local.
                            if (_ScriptFunc != null)
                            {
                                // Results are taken from the output globals read below, not from
                                // this return value.
                                res2 = _ScriptFunc.Call();
                                ok = true;
                            }
                            else
                            {
                                PrintMessageToDebugSp("Error initiating script function.", false, false);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Lua runtime errors end up here with all inner messages joined. ok
                            // stays false, so no outputs are returned.
                            string exString = ExceptionHelper.GetaAllMessages(ex);
                            PrintMessageToDebugSp("Exception calling LUA Script: " + exString, true, false);
                        }
                        finally
                        {
                            // Runs whether the call succeeded or threw, so the function reference
                            // never outlives the state it belongs to.
                            if (_ScriptFunc != null)
                            {
                                _ScriptFunc.Dispose();
                                _ScriptFunc = null;
                            }
                        }
                    }

                    if (ok)
                    {
                        bool processingOk = true;
                        foreach (string outputName in _outputs.Keys)
                        {
                            try
                            {
                                // Outputs the script listed in ignoreOutputsAtScriptEnd during
                                // this run are left out of returnValues entirely, not returned as
                                // null.
                                if (ignoreOutputsAtScriptEnd != null && ignoreOutputsAtScriptEnd.Contains(outputName))
                                {
                                    continue;
                                }
                                // Reads the output global after the run. This is either what the
                                // script assigned or the value seeded before the run.
                                object value = _lua[outputName];
                                returnValues.Add(outputName, value);
                            }
                            catch (Exception ex)
                            {
                                PrintMessageToDebugSp("Exception in the LUA interpreter during processing of output " + outputName + ": " + ExceptionHelper.GetaAllMessages(ex), true, false);
                                // A failed read marks the run as not ok, but the other outputs are
                                // still collected into returnValues.
                                processingOk = false;
                            }
                        }

                        res_ok = processingOk;
                    }
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("Exception in the LUA interpreter: " + ExceptionHelper.GetaAllMessages(ex), true, false);
                }

                // The Lua state is closed and disposed after each completed run. Errors during
                // this teardown are ignored.
                try
                {
                    if (_lua != null)
                    {
                        _lua.Close();
                        _lua.Dispose();
                        _lua = null;
                    }
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                // Catches anything that escapes the inner blocks, so the method itself never
                // throws.
                PrintMessageToDebugSp("Exception in the LUA interpreter (outmost block): " + ExceptionHelper.GetaAllMessages(ex), true, false);
            }

            return res_ok;
        }

        /// <summary>
        /// Check if values are different to detect value change
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        private bool CheckValueChanged(object oldValue, object newValue)
        {
            // Decides whether a value counts as changed. If both values are numeric they are
            // compared as doubles, so int 5 and double 5.0 count as unchanged. Otherwise Equals is
            // used.
            try
            {
                bool result = false;
                if (SydefenValueChecker.IsNumeric(oldValue) && SydefenValueChecker.IsNumeric(newValue))
                {
                    oldValue = SydefenValueConverter.ConvertToDouble(oldValue);
                    newValue = SydefenValueConverter.ConvertToDouble(newValue);
                }
                // With a null old value, only a non-null new value counts as a change.
                if (oldValue != null)
                {
                    result = !oldValue.Equals(newValue);
                }
                else
                {
                    result = (newValue != null);
                }
                return result;
            }
            catch { }
            // Any exception during conversion or comparison counts as a change.
            return true;
        }

        /// <summary>
        /// DebugVerbose handler
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Non-boolean values are ignored, and verbose mode stays as it was.
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                PrintMessageToDebugSp(String.Format("Verbose mode = {0}", Verbose), false, false);
            }
        }

        /// <summary>
        /// ScriptCode input 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_ScriptCodeIn(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Incoming code is expected to be encrypted with ScriptCodeCryptoKey alone, without
            // the password.
            if (SydefenValueChecker.IsString(value))
            {
                string s = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                // A failed decryption yields null or empty text, which leaves the current code in
                // place.
                s = Crypto.DecryptStringAES(s, ScriptCodeCryptoKey, null) ?? string.Empty;
                if (!string.IsNullOrEmpty(s))
                {
                    _CodeToUse = s;
                }
            }
        }

        /// <summary>
        /// UpdateScriptCode handler
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_UpdateScriptCode(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Any value written to this property reloads the code from the configured file.
            UpdateScriptCode();
        }

        /// <summary>
        /// CyclicInterval handler
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_CyclicInterval(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Non-numeric values are ignored. A numeric value is stored in the configuration and
            // the timer is restarted, so the new interval takes effect at once. A value of zero or
            // less leaves no timer running.
            if (SydefenValueChecker.IsNumeric(value))
            {
                _Property_CycclicTriggerIntervall = SydefenValueConverter.ConvertToInt32(value).Value;
                ConfigValuesStore("CyclicTriggerInterval", _Property_CycclicTriggerIntervall);

                StartCyclicTimer();
            }
        }

        /// <summary>
        /// Stores the processing delay in the configuration. Nothing is restarted here, because the
        /// delay is only read by the processing code.
        /// </summary>
        private void SPHandler_ProcessDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                _Property_ProcessingDelay = SydefenValueConverter.ConvertToInt32(value).Value;
                ConfigValuesStore("ProcessingDelay", _Property_ProcessingDelay);

            }
        }

        /// <summary>
        /// DriverOn/Off handler
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Only state changes have an effect. false to true starts InitLua on a background
            // task, true to false runs CleanUp(false) on a task, and repeating the same value does
            // nothing.
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool oldValue = DriverActivated;
                DriverActivated = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (DriverActivated && !oldValue)
                {
                    // --> init asynchronously --> startup
                    Task.Factory.StartNew(() => InitLua());
                }
                else if (!DriverActivated & oldValue)
                {
                    Task.Factory.StartNew(() => { CleanUp(false); });
                }
            }
        }

        /// <summary>
        /// Python setup is delegated to the PythonManager singleton and keyed by the component id.
        /// It reports failure through the error string.
        /// </summary>
        private static bool InitPython(uint id, ScriptInterpreterConfig cfg, out string error)
        {
            return PythonManager.Instance.Initialize(id, cfg, out error);
        }

        /// <summary>
        /// Shuts down the Python environment registered under this component id.
        /// </summary>
        private static void DeinitializePython(uint id)
        {
            PythonManager.Instance.Shutdown(id);
        }

        /// <summary>
        /// Brings the component up: it loads the code, initializes the channels and restores
        /// persisted variables. It then starts Python if configured, arms the triggers and may call
        /// the script once.
        /// </summary>
        private void InitLua()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int startTick = Environment.TickCount;
            // _initialized is false while init runs and is set at the end, even after a caught
            // exception. The Python failure path returns before that point.
            _initialized = false;
            StopRequested = false;

            inputCurrentValueSyncObject.Set();
            try
            {
                // The trigger queues are recreated, so triggers queued before this init are
                // dropped. Triggers that arrive during init are checked below.
                _SpTriggerQueue = new ConcurrentQueue<SpTriggerData>();
                _SpecialTriggerQueue = new ConcurrentQueue<SpecialTriggerData>();

                //Note: as the sydefen runtime configuration file could contain a reference to a code file
                //      we need to update the code with deciding to ReadValuesAtInit or not
                UpdateScriptCode();
                // Must run before the channels are initialized, because outputs look up their
                // shared properties through this map.
                FillChannelMap(); //fill SP Lookup needeed by outputs, so it needs to be filled anyways

                // LastValue is reset so the first script run sees nil last values. A channel that
                // fails to initialize is logged, and the other channels still get initialized.
                foreach (LuaChannel channel in _Property_Channels.Values)
                {
                    channel.LastValue = null;
                    try
                    {
                        InitValues(channel);
                    }
                    catch (Exception)
                    {
                        PrintMessageToDebugSp("Error initializing channel " + channel.Name, true, false);
                    }
                }

                //restore persistant values
                try
                {
                    // Persisted variable names are kept as one string under "ScriptVariable_Keys",
                    // joined with ';'. For example, "a;b;;a" becomes [a, b], since empty and
                    // duplicate entries are dropped.
                    _persistantKeys.Clear();
                    object o = GetRTValue("ScriptVariable_Keys");
                    if (o != null && o.GetType() == typeof(string) && !string.IsNullOrEmpty((string)o))
                    {
                        string[] keys = ((string)o).Split(';');
                        foreach (string lk in keys)
                        {
                            if (!string.IsNullOrEmpty(lk) && !_persistantKeys.Contains(lk))
                            {
                                _persistantKeys.Add(lk);
                            }
                        }
                        List<string> preservationFailed = new List<string>();
                        foreach (string lk in _persistantKeys)
                        {
                            // A variable already present in _valueStorage keeps its in-memory
                            // value and is not reloaded.
                            if (!_valueStorage.ContainsKey(lk))
                            {
                                o = GetRTValue("ScriptVariable_" + lk);
                                if (o != null)
                                {
                                    // Stored key/value lists are rebuilt as dictionaries, and keys
                                    // that parse as long become numeric. For example, "3" becomes
                                    // 3L while "x" stays a string. If two keys collide after
                                    // conversion, the first one is kept.
                                    if (o.GetType() == typeof(SerializableStringDoubleKeyValuePairList))
                                    {
                                        // restore lists with numeric keys as real dictionarys with numeric ID
                                        var dict = new Dictionary<object, object>();
                                        foreach (var item in (SerializableStringDoubleKeyValuePairList)o)
                                        {
                                            object key = item.Key;
                                            if (long.TryParse(item.Key, out long n)) key = n;
                                            if (!dict.ContainsKey(key))
                                            {
                                                dict.Add(key, item.Value);
                                            }
                                        }
                                        _valueStorage.Add(lk, dict);
                                    }
                                    else _valueStorage.Add(lk, o);
                                }
                                else
                                {
                                    // Keys without a stored value are collected here so their
                                    // entries can be removed below.
                                    preservationFailed.Add(lk);
                                }
                            }
                        }
                        //remove obsolete keys/values
                        foreach (string lk in preservationFailed)
                        {
                            // Both the key and its stored entry are removed, so the key list only
                            // names values that exist.
                            _persistantKeys.Remove(lk);
                            try
                            {
                                DeleteRTValue("ScriptVariable_" + lk);
                            }
                            catch { }
                        }
                        // The cleaned key list is written back, joined with ';'.
                        SetRTValue("ScriptVariable_Keys", string.Join(";", _persistantKeys));
                    }
                }
                catch
                {
                }

                // INIT Python
                if (_Property_ScriptInterpreterConfig.Language == Language.Python)
                {
                    try
                    {
                        // Only runs when the interpreter config selects Python. A false result is
                        // logged and init continues.
                        if (!InitPython(AutoIncrementID, _Property_ScriptInterpreterConfig, out var error))
                        {
                            PrintMessageToDebugSp("Error initializing python environment: " + error, true, false);
                        }
                    }
                    catch (Exception exi1)
                    {
                        // An exception while starting Python aborts the whole init. The script
                        // error output is set, and the method returns before any script call or
                        // thread start.
                        PrintMessageToDebugSp("Error initializing python engine. Ensure that you have the correct python version installed (x86 (32Bit) for Sydefen3 or x64 (64Bit) for Sydefen4). Also ensure that the path properties are set correctly." + Environment.NewLine + exi1.Message, true, false);
                        _spOutScriptError.SendValue(true);
                        return;
                    }
                }

                // Cyclic or Both triggers always force a call at init and start the timer.
                bool callAtInit = _Property_CallAtInit;
                if (_Property_Trigger == Trigger.Cyclic || _Property_Trigger == Trigger.Both)
                {
                    callAtInit = true;
                    StartCyclicTimer();
                }

                // Triggers that were queued while init was running also force an initial call.
                if (_SpTriggerQueue.Count > 0)
                {
                    callAtInit = true;
                }
                if (callAtInit)
                {
                    try
                    {
                        // The init call passes the init special name with an empty index list, so
                        // in the script only the init flag is true.
                        CallScriptAsTask(new Dictionary<string, List<int>>() { { SpecialName_TriggeredByInit, new List<int>() } });
                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp("Error calling script on init: " + ex.Message, true, false);
                    }
                }
                // Sending null clears the script error output after a successful init.
                _spOutScriptError.SendValue(null);

                // In Single mode, triggers are handled by one dedicated lowest-priority thread.
                if (_Property_ProcessingImplementation == ParalleProcessImplementation.Single)
                {
                    _TriggerThread = new Thread(TriggerThreadFunction);
                    _TriggerThread.Priority = ThreadPriority.Lowest;
                    _TriggerThread.Start();
                }

                PrintMessageToDebugSp("Init done - Component initialized.", false, false);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error initializing Lua: " + ex.Message, false, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }
            // Logs the init time in milliseconds, taken from the TickCount difference.
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - startTick));
            _initialized = true;
        }

        /// <summary>
        /// Gets the code from the file to evaluate
        /// </summary>
        private void UpdateScriptCode()
        {
            // Only acts when a code file is configured. Otherwise _CodeToUse keeps whatever was
            // set before, for example through the ScriptCodeIn port.
            if (!string.IsNullOrEmpty(_Property_CodeFile))
            {
                // Cleared first, so a missing file or a failed decryption leaves empty code rather
                // than the old script.
                _CodeToUse = "";

                string err = "";
                if (File.Exists(_Property_CodeFile))
                {
                    try
                    {
                        string encryptedCode = File.ReadAllText(_Property_CodeFile);
                        if (!string.IsNullOrEmpty(encryptedCode))
                        {
                            // With a password set, the file is decrypted using the key joined with
                            // the password. Without one, the file content is used as plain script
                            // text.
                            if (!string.IsNullOrEmpty(_Property_Password.Pwd))
                            {
                                string s = Crypto.DecryptStringAES(encryptedCode, ScriptCodeCryptoKey + _Property_Password.Pwd, null) ?? string.Empty;
                                if (!string.IsNullOrEmpty(s))
                                {
                                    _CodeToUse = s;
                                }
                            }
                            else
                            {
                                _CodeToUse = encryptedCode;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        err = ex.Message;
                    }
                }

                // Empty code after loading is reported, and the script error output is set to
                // true.
                if (string.IsNullOrEmpty(_CodeToUse))
                {
                    PrintMessageToDebugSp("Could not load the script code from file <" + _Property_CodeFile + ">: " + err, true, false);
                    _spOutScriptError.SendValue(true);
                }
            }

            // Always send code towards out port
            try
            {
                // The code is re-encrypted with the base key only, without the password, before it
                // is sent. Errors while sending are ignored.
                string v = Crypto.EncryptStringAES(_CodeToUse, ScriptCodeCryptoKey, null);
                _spOutScriptCode?.SendValue(v);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Initializes the default values
        /// </summary>
        /// <param name="channel">The channel to be used</param>
        private void InitValues(LuaChannel channel)
        {
            // Array channels make sure their element storage exists before elements are set by
            // index.
            if (channel.NumberOfElements > 1)
            {
                channel.CheckInitArray();
            }

            // The default value is cast once and reused for every element.
            object o = GetCastedValue(channel.DefaultValue);
            if (channel.NumberOfElements > 1)
            {
                for (int i = 0; i < channel.NumberOfElements; i++)
                {
                    // When configured, each element first takes its current network value.
                    if (_Property_ReadNetValuesOnInit)
                    {
                        channel.SetCurrentValue(ReadInputSpFromLua(channel.Name, i), i);
                    }

                    // The default only fills elements that are still null. If OutputDefaultValues
                    // is set, the default is also written to that element's shared property.
                    if (channel.GetCurrentValue(i) == null && channel.DefaultValue != null)
                    {
                        channel.SetCurrentValue(o, i);
                        if (channel.OutputDefaultValues)
                        {
                            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, i));
                            sp?.SendValue(o);
                        }
                    }
                }
            }
            else
            {
                // Scalar channels use index -1 and otherwise follow the same order: network value
                // first, then the default if still null.
                if (_Property_ReadNetValuesOnInit)
                {
                    channel.SetCurrentValue(ReadInputSpFromLua(channel.Name), -1);
                }

                if (channel.GetCurrentValue(-1) == null && channel.DefaultValue != null)
                {
                    channel.SetCurrentValue(o, -1);
                    if (channel.OutputDefaultValues)
                    {
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, -1));
                        sp?.SendValue(o);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a DataPointValue into a .NET bool, number or string. The type checks run in that
        /// order, and any other kind of value is returned unchanged.
        /// </summary>
        private object GetCastedValue(DataPointValue value)
        {
            object o = value;
            if (SydefenValueChecker.IsBoolean(value))
            {
                o = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
            else if (SydefenValueChecker.IsNumeric(value))
            {
                o = SydefenValueConverter.ConvertToNumericDotNetType(value);
            }
            else if (SydefenValueChecker.IsString(value))
            {
                o = SydefenValueConverter.ConvertToStringDotNetType(value);
            }
            return o;
        }

        private void StartCyclicTimer()
        {
            // An existing timer is stopped and disposed first, so at most one timer instance is
            // ever active.
            if (_CyclicTimer != null)
            {
                StopCyclicTimer();
            }
            // The interval is given in seconds; for example, 5 becomes 5000 ms. A value of zero or
            // less leaves no timer.
            if (_Property_CycclicTriggerIntervall > 0)
            {
                _CyclicTimer = new Timer();
                _CyclicTimer.Interval = 1000 * _Property_CycclicTriggerIntervall; //Sec in ms
                _CyclicTimer.Elapsed -= new ElapsedEventHandler(_CyclicTimer_Elapsed);
                _CyclicTimer.Elapsed += new ElapsedEventHandler(_CyclicTimer_Elapsed);
                _CyclicTimer.Start();
            }
        }

        private void StopCyclicTimer()
        {
            if (_CyclicTimer != null)
            {
                // The handler is detached before disposing, so an elapsed event on this instance
                // no longer reaches the component.
                _CyclicTimer.Elapsed -= new ElapsedEventHandler(_CyclicTimer_Elapsed);
                _CyclicTimer.Stop();
                _CyclicTimer.Dispose();
                _CyclicTimer = null;
            }
        }

        private void _CyclicTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Once a stop is requested, the timer shuts itself down at its next tick.
            if (StopRequested)
            {
                StopCyclicTimer();
                return;
            }
            // A tick that arrives while a script is running is skipped, but the timer keeps going.
            if (scriptRunning)
            {//we do not want to scratch the cyclic check, so we dont stop the timer
                PrintMessageToDebugSp("Script already running - skip cyclic processing.", false, true);
                return;
            }

            // The cyclic call passes only the cyclic special name, so in the script only the
            // cyclic flag is true.
            CallScriptAsTask(new Dictionary<string, List<int>>() { { SpecialName_TriggeredByCyclic, new List<int>() } });
        }

        /// <summary>
        /// Active the Configure button in DataPoint list
        /// </summary>
        /// <returns></returns>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// Used by ConfigureSharedProperties dialog for a visual presentation of the data structure of all inits and outputs
        /// </summary>
        /// <param name="lst"></param>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // The dialog data is built by LuaConnectionComponentInfoCreator from this component
            // and the given list.
            return LuaConnectionComponentInfoCreator.Create(this, lst);
        }

        #region Helper

        /// <summary>
        /// Verbose messages appear only while Verbose is on. Other messages are always sent to the
        /// debug output, prefixed with the component name and id and a fixed separator. With
        /// traceLog they are also written to the error trace.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verbose = false)
        {
            if (!verbose || Verbose)
            {
                string cm = compName + " (" + compId + ") Debug$%&" + message;

                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(cm);
                }

                if (traceLog)
                {
                    SimpleTrace.Error("Lua <" + compName + "> (" + compId + "): " + message);
                }
            }
        }

        #endregion Helper

        private void RuntimeValuesStore()
        {
            // will not store runtime configuration CodeFile as this will overwrite initial runtime configuration upon
            // component initialization
        }

        private void RuntimeValuesLoad()
        {
            // will not load runtime configuration CodeFile as this will overwrite initial runtime configuration upon
            // component initialization
        }
    }
}
