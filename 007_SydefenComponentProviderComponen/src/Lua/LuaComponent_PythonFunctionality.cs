/*
 * Runs the component's Python script for one trigger and collects the values the script leaves in
 * its output variables. It checks that the Python engine is up, opens a fresh scope while holding
 * the GIL, and exposes host callbacks, trigger flags, and input and output values as scope
 * variables. It then moves each input's current value into LastValue, sets
 * inputCurrentValueSyncObject, executes the patched script and calls its ScriptFunc. On success it
 * reads every output variable back into returnValues. Errors at each stage go to
 * PrintMessageToDebugSp, and line numbers in script errors are shifted back by the lines
 * PatchCodeForPython added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Lua;
using Python.Runtime;

namespace Sydefen.ComponentProvider.Components.Lua
{
    public partial class LuaComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// triggerChannels maps each channel or special trigger name to the element indices that
        /// fired; a null map makes every trigger flag false. The result is false when the engine
        /// isn't initialized, when no ScriptFunc() text is found, or when the script throws.
        /// </summary>
        private bool CallScript_Python(Dictionary<string, List<int>> triggerChannels, out Dictionary<string, object> returnValues)
        {
            var retVal = true;
            // Assigned before the try so the out parameter is set on every path, including early
            // returns and caught exceptions.
            returnValues = new Dictionary<string, object>();
            try
            {
                if(!PythonEngine.IsInitialized)
                {
                    PrintMessageToDebugSp("Python not initialized correctly.");
                    return false;
                }

                // The GIL is held for the whole run, since every scope, import and call below
                // touches Python objects.
                using (Py.GIL())
                {
                    // A new scope per call means script variables from an earlier run are not
                    // visible in this one.
                    dynamic scope = Py.CreateScope();

                    using (scope)
                    {
                        try
                        {
                            // Both read helpers go through ReadInputSpFromLua, the same routine
                            // the Lua path uses, and convert the result to a Python-friendly
                            // value.
                            scope.Set("Sydefen_ReadInputSp", (Func<string, object>)(inputName =>
                                    {
                                        return ConvertToPythonType(ReadInputSpFromLua(inputName));
                                    }));

                            scope.Set("Sydefen_ReadInputArraySp", (Func<string, int, object>)((inputName, index) =>
                                    {
                                        return ConvertToPythonType(ReadInputSpFromLua(inputName, index));
                                    }));

                            // The delegate casts select between the scalar and indexed overloads
                            // of SetOutputSpFromLua, which share one name.
                            scope.Set("Sydefen_SetOutputSp", (Action<string, object, bool>)SetOutputSpFromLua);

                            scope.Set("Sydefen_SetOutputArraySp", (Action<string, object, int, bool>)SetOutputSpFromLua);

                            scope.Set("Sydefen_Sleep", (Action<int>)Sleep);

                            scope.Set("Sydefen_GetComponentName", (Func<string>)GetComponentName);

                            scope.Set("Sydefen_ProjectRunning", (Func<bool>)ProjectRunning);

                            scope.Set("Sydefen_StoreValue", (Action<string, object, bool>)StoreValue);

                            scope.Set("Sydefen_RecallValue", (Func<string, object>)RecallValue);

                            scope.Set("Sydefen_RemoveValueFromStorage", (Action<string>)RemoveValueFromStorage);

                            scope.Set("Sydefen_ClearStorage", (Action<bool>)ClearStorage);

                            // The delegate type fixes the call shape: the script must pass seven
                            // arguments and gets a string back.
                            scope.Set("Sydefen_DoWebRequest", (Func<string, string, int, int, int, string, string, object, string>)DoWebRequest);

                            scope.Set("Sydefen_WebRequestGetLastError", (Func<string>)WebRequestGetLastError);

                            scope.Set("Sydefen_WebRequestGetLastStatus", (Func<string>)WebRequestGetLastStatus);

                            scope.Set("Sydefen_GetValueFromDpt", (Func<object, object>)GetValueFromDpt);

                            // Each special trigger name becomes a Python boolean that is true only
                            // if triggerChannels contains that key.
                            scope.Set(SpecialName_TriggeredByInit, triggerChannels != null && triggerChannels.ContainsKey(SpecialName_TriggeredByInit));
                            scope.Set(SpecialName_TriggeredByCyclic, triggerChannels != null && triggerChannels.ContainsKey(SpecialName_TriggeredByCyclic));
                            scope.Set(SpecialName_TriggeredByTcpServerClientConnected, triggerChannels != null && triggerChannels.ContainsKey(SpecialName_TriggeredByTcpServerClientConnected));
                            scope.Set(SpecialName_TriggeredByTcpServerClientDisconnected, triggerChannels != null && triggerChannels.ContainsKey(SpecialName_TriggeredByTcpServerClientDisconnected));
                            scope.Set(SpecialName_TriggeredByTcpServerDataReceived, triggerChannels != null && triggerChannels.ContainsKey(SpecialName_TriggeredByTcpServerDataReceived));
                            scope.Set(SpecialName_TriggeredByTcpClientConnected, triggerChannels != null && triggerChannels.ContainsKey(SpecialName_TriggeredByTcpClientConnected));
                            scope.Set(SpecialName_TriggeredByTcpClientDisconnected, triggerChannels != null && triggerChannels.ContainsKey(SpecialName_TriggeredByTcpClientDisconnected));
                            scope.Set(SpecialName_TriggeredByTcpClientDataReceived, triggerChannels != null && triggerChannels.ContainsKey(SpecialName_TriggeredByTcpClientDataReceived));


                            // Set to false by a failure in either the input loop or the output
                            // loop below; any such failure skips the script entirely.
                            var inputsValid = true;
                            foreach (var input in _inputs.Keys)
                            {
                                try
                                {
                                    // Scalar inputs get two variables: name_lastValue with the
                                    // previous run's value and name_triggered as a single boolean.
                                    if (_inputs[input].NumberOfElements == 1)
                                    {
                                        scope.Set(input + "_lastValue", ConvertToPythonType(_inputs[input].LastValue));
                                        scope.Set(input + "_triggered", triggerChannels != null && triggerChannels.ContainsKey(input));
                                    }
                                    else
                                    {
                                        // Array inputs get per-element lists. Example: input X
                                        // with 3 elements and triggerChannels["X"] = [1] gives
                                        // X_count 3, X_triggered [False, True, False] and
                                        // X_arrayElementTriggered True.
                                        var newArray = new object[_inputs[input].NumberOfElements];
                                        var triggeredArray = new object[_inputs[input].NumberOfElements];
                                        var elementTriggered = false;
                                        for (var ii = 0; ii < _inputs[input].NumberOfElements; ii++)
                                        {
                                            // Before the first run LastValue is null, so every
                                            // element of X_lastValue is None.
                                            if (_inputs[input].LastValue != null)
                                            {
                                                newArray[ii] = ((object[])_inputs[input].LastValue)[ii];
                                            }
                                            else
                                            {
                                                newArray[ii] = null;
                                            }
                                            if ((triggerChannels != null) && (triggerChannels.ContainsKey(input))
                                                && (triggerChannels[input].Contains(ii)))
                                            {
                                                triggeredArray[ii] = true;
                                                elementTriggered = true;
                                            }
                                            else
                                            {
                                                triggeredArray[ii] = false;
                                            }
                                        }
                                        scope.Set(input + "_count", _inputs[input].NumberOfElements);
                                        scope.Set(input + "_arrayElementTriggered", elementTriggered);
                                        scope.Set(input + "_lastValue", ConvertToPythonType(newArray));
                                        scope.Set(input + "_triggered", ConvertToPythonType(triggeredArray));
                                    }

                                }
                                catch (Exception ex)
                                {
                                    inputsValid = false;
                                    PrintMessageToDebugSp("Error during processing of input " + input + ": " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(ex), true);
                                }
                            }

                            // This second pass must come after the first, because it overwrites
                            // LastValue with the current value. The next call's _lastValue then
                            // shows what this call saw. This loop has no own try, so a failure
                            // here jumps to the catch at the end of the scope block and the script
                            // is not run.
                            foreach (var input in _inputs.Keys)
                            {
                                if (_inputs[input].NumberOfElements == 1)
                                {
                                    scope.Set(input + "", ConvertToPythonType(_inputs[input]._currentValue));
                                    _inputs[input].LastValue = _inputs[input]._currentValue;
                                }
                                else
                                {
                                    var newArray = new object[_inputs[input].NumberOfElements];
                                    // A new array is allocated so LastValue holds its own copy
                                    // instead of sharing the _currentValue array.
                                    _inputs[input].LastValue = new object[_inputs[input].NumberOfElements];
                                    for (var ii = 0; ii < _inputs[input].NumberOfElements; ii++)
                                    {
                                        newArray[ii] = ((object[])_inputs[input]._currentValue)[ii];
                                        ((object[])_inputs[input].LastValue)[ii] = ((object[])_inputs[input]._currentValue)[ii];
                                    }
                                    scope.Set(input + "", ConvertToPythonType(newArray));
                                }
                            }

                            // Signalled only after every input has been copied into the scope and
                            // LastValue. An exception in the loop above skips this call.
                            inputCurrentValueSyncObject.Set();

                            // Outputs are preloaded with their last values, so the script sees the
                            // previous output and an output it does not assign is returned
                            // unchanged.
                            foreach (var output in _outputs.Keys)
                            {
                                try
                                {
                                    if (_outputs[output].NumberOfElements == 1)
                                    {
                                        // With ReflectExternalValues, LastValue is refreshed from
                                        // the shared property's current network value, but only
                                        // when the property exists and has a positive NETID.
                                        // Values whose direct base type is DataPointValue are then
                                        // unwrapped through GetCastedValue.
                                        if (_outputs[output].ReflectExternalValues)
                                        {
                                            var sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(_outputs[output]));
                                            if ((sp != null) && (sp.NETID > 0))
                                            {
                                                _outputs[output].SetLastValue(sp.GetCurrentNetValue());
                                                if ((_outputs[output].LastValue != null) && (_outputs[output].LastValue.GetType().BaseType == typeof(DataPointValue)))
                                                {
                                                    _outputs[output].LastValue = GetCastedValue((DataPointValue)_outputs[output].LastValue);
                                                }
                                            }
                                        }
                                        scope.Set(output + "", ConvertToPythonType(_outputs[output].LastValue));
                                    }
                                    else
                                    {
                                        var newArray = new object[_outputs[output].NumberOfElements];
                                        // If the array's LastValue is null, the external refresh
                                        // is skipped and the script sees a list of None values.
                                        if (_outputs[output].LastValue != null)
                                        {
                                            for (var ii = 0; ii < _outputs[output].NumberOfElements; ii++)
                                            {
                                                if (_outputs[output].ReflectExternalValues)
                                                {
                                                    var sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(_outputs[output], ii));
                                                    if ((sp != null) && (sp.NETID > 0))
                                                    {
                                                        _outputs[output].SetLastValue(sp.GetCurrentNetValue(), ii);
                                                        var curValue = _outputs[output].GetLastValue(ii);
                                                        if ((curValue != null) && (curValue.GetType().BaseType == typeof(DataPointValue)))
                                                        {
                                                            _outputs[output].SetLastValue(GetCastedValue((DataPointValue)curValue), ii);
                                                        }
                                                    }
                                                }
                                                newArray[ii] = ((object[])_outputs[output].LastValue)[ii];
                                            }
                                        }
                                        scope.Set(output + "", ConvertToPythonType(newArray));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // An output failure also sets inputsValid to false, so it
                                    // blocks the script run the same way an input failure does.
                                    inputsValid = false;
                                    PrintMessageToDebugSp("Error during preservation of output " + output + ": " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(ex), true);
                                }
                            }

                            // Stays false unless ScriptFunc returns normally; if the script is
                            // skipped, returnValues stays empty and the method still returns true.
                            var success = false;
                            if (inputsValid)
                            {
                                // A fresh list is made for each run; any output name it contains
                                // when the script ends is left out of returnValues.
                                ignoreOutputsAtScriptEnd = new List<string>();

                                // The configured directory is appended to sys.path only when it
                                // exists, so the script can import modules stored there.
                                if (!String.IsNullOrEmpty(_Property_ScriptInterpreterConfig.Python_AdditionalScriptsPath)
                                    && Directory.Exists(_Property_ScriptInterpreterConfig.Python_AdditionalScriptsPath))
                                {
                                    dynamic sys = Py.Import("sys");
                                    sys.path.append(_Property_ScriptInterpreterConfig.Python_AdditionalScriptsPath);
                                }

                                // This is a plain substring test for the text "ScriptFunc()", not
                                // a check that the function is defined; a script without it
                                // returns false before any execution.
                                if (String.IsNullOrEmpty(_CodeToUse)
                                    || (!_CodeToUse.Contains("ScriptFunc()")))
                                {
                                    PrintMessageToDebugSp("No ScriptFunc() entry point found in script. Skipping processing.", true, true);
                                    return false;
                                }

                                // Patching can add lines in front of the user's code, which is why
                                // error line numbers are corrected in the catch below.
                                var script = PatchCodeForPython(_CodeToUse);


                                try
                                {
                                    // Exec only defines the script's top-level names; ScriptFunc
                                    // is then fetched from the scope and called with no arguments.
                                    scope.Exec(script);

                                    var runThis = scope.Get("ScriptFunc");
                                    runThis();

                                    success = true;
                                }
                                catch (Exception ex)
                                {
                                    retVal = false;
                                    var message = ex.Message;
                                    if (message.Contains("line"))
                                    {
                                        var addedLevel = script.Split('\r').Length;
                                        var codeLevel = _CodeToUse.Split('\r').Length;
                                        var diff = addedLevel - codeLevel;
                                        var parts = message.Split(' ');
                                        var newParts = new List<string>();
                                        var foundLine = false;
                                        // Only the word right after "line" (matched
                                        // case-insensitively) is rewritten; a trailing ")" or "."
                                        // is removed before parsing and added back after. Words
                                        // that don't parse as integers are kept as they are.
                                        foreach (var part in parts)
                                        {
                                            if (foundLine)
                                            {
                                                var suffix = "";
                                                var testString = part;
                                                if (part.EndsWith(")"))
                                                {
                                                    suffix = ")";
                                                    testString = part.Replace(")", "");
                                                }
                                                if (part.EndsWith("."))
                                                {
                                                    suffix = ".";
                                                    testString = part.Replace(".", "");
                                                }
                                                if (int.TryParse(testString, out var lineNo))
                                                {
                                                    newParts.Add((lineNo - diff) + suffix);
                                                }
                                                else
                                                {
                                                    newParts.Add(part);
                                                }
                                                foundLine = false;
                                            }
                                            else
                                            {
                                                if (part.ToLower() == "line")
                                                {
                                                    foundLine = true;
                                                }
                                                newParts.Add(part);
                                            }
                                        }
                                        message = String.Join(" ", newParts);
                                    }
                                    // This is the only error path that sets retVal to false.
                                    PrintMessageToDebugSp("Exception in script processing: " + message);
                                }
                            }

                            if (success)
                            {
                                // Each output is read back by its own name. A failure on one
                                // output is logged and that output is left out, while the others
                                // are still returned.
                                foreach (var output in _outputs.Keys)
                                {
                                    try
                                    {
                                        if ((ignoreOutputsAtScriptEnd != null) && (ignoreOutputsAtScriptEnd.Contains(output)))
                                        {
                                            continue;
                                        }
                                        object newValue = null;
                                        // The value is whatever the script left in the variable,
                                        // or the preloaded last value if the script did not assign
                                        // it.
                                        var curPyValue = scope.Get(output);
                                        newValue = ConvertPythonObject(curPyValue);
                                        returnValues.Add(output, newValue);
                                    }
                                    catch (Exception ex)
                                    {
                                        PrintMessageToDebugSp("Exception in the LUA interpreter during processing of output " + output + ": " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(ex), true);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Catches failures during setup, the non-guarded input pass and the
                            // read-back; retVal is not changed here, so these cases still return
                            // true.
                            PrintMessageToDebugSp("Exception in the LUA interpreter: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(ex), true);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Catches anything thrown outside the scope block, such as during GIL acquisition
                // or scope creation; retVal stays true here as well.
                PrintMessageToDebugSp("Exception in the LUA interpreter (outmost block): " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(ex), true);
            }
            // True unless the script itself threw; the two early returns above cover the other
            // false cases.
            return retVal;
        }
    }
}
