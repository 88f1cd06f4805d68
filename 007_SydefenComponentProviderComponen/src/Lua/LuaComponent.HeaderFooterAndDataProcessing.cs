using Sydefen.Component.Communication.Facade;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils;
using Sydefen.Definitions;
using Sydefen.Definitions.Lua;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using MQTTnet;
using NLua;
using Python.Runtime;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Numerics;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Dataset = Sydefen.Definitions.DataSet;

namespace Sydefen.ComponentProvider.Components.Lua
{
    public partial class LuaComponent : SydefenComponent, Component.Definitions.IDataConfigAccess
    {
        #region HeaderFooter
        private string GenerateHeaderFooter()
        {
            List<string> code = new List<string>();
            if (_Property_ScriptInterpreterConfig.Language == Language.Lua)
            {
                code.Add(HeaderStartMarker);
                code.Add("\r\nCheck if a specific input was a trigger (add \"_triggered\" at the end of the input name):\r\nif inputName_triggered == true then ... end\r\n" +
                    "if inputArrayName_triggered[index] == true then ... end");
                code.Add("\r\nGet last value of an input (add \"_lastValue\" at the end of the input name ):\r\n" +
                    "lastValueOfVariable = channelName_lastValue\r\n" +
                    "lastValueOfArrayElement = channelArrayName_lastValue[index]");
                code.Add("\r\nGet the number of elements for input/output arrays (add \"_count\" at the end of the input/output name ):\r\n" +
                    "elementCount = channelName_count");
                code.Add("\r\nDirect set an output datapoint within the script (will be set even if the script still runs [e.g. waiting or processing]):\r\n" +
                    "sydefenComponent:SetOutputSpFromLua(\"outputName\", valueToSet)\r\n" +
                    "sydefenComponent:SetOutputSpFromLua(\"outputName\", valueToSet, forceOutput)\r\n" +
                    "sydefenComponent:SetOutputSpFromLua(\"outputArrayName\", valueToSet, index)\r\n" +
                    "sydefenComponent:SetOutputSpFromLua(\"outputArrayName\", valueToSet, index, forceOutput)");
                code.Add("\r\nDirect set an output datapoint with definition of the CYTEZA DPT within the script (will be set even if the script still runs [e.g. waiting or processing]):\r\n" +
                    "sydefenComponent:SetOutputSpFromLuaAsDpt(\"outputName\", valueToSet, dataPointType)\r\n   valid dataPointTypes are DataPointByteArrayValue and DataPoint1OctetGenericValue - DataPoint14OctetGenericValue and the input values have to be of type byte array");
                code.Add("\r\nDirect read the current input datapoint within the script (will be read the current value even if the script still runs [e.g. waiting or processing]):\r\n" +
                    "sydefenComponent:ReadInputSpFromLua(\"inputName\")\r\n" +
                    "sydefenComponent:ReadInputSpFromLua(\"inputArrayName\", index)");
                code.Add("\r\nPrint text to the debug output:\r\n" +
                    "sydefenComponent:SetOutputSpFromLua(\"#DEBUG#\", text)\r\n" +
                    "sydefenComponent:SetOutputSpFromLua(\"#DEBUG_VERBOSE#\", text)");
                code.Add("\r\nStore a value (can be read on a later script run):\r\n" +
                    "sydefenComponent:StoreValue(\"freeKeyName\", valueToStore)");
                code.Add("\r\nStore a value persistant (can be read on a later script run, even after project is reloaded):\r\n" +
                    "sydefenComponent:StoreValue(\"freeKeyName\", valueToStore, true)");
                code.Add("\r\nRecall a stored value:\r\n" +
                    "storedValue = sydefenComponent:RecallValue(\"freeKeyName\")");
                code.Add("\r\nRemove a stored value from the storage:\r\n" +
                    "sydefenComponent:RemoveValueFromStorage(\"freeKeyName\")");
                code.Add("\r\nClear the storage:\r\n" +
                    "sydefenComponent:ClearStorage()");
                code.Add("\r\nPerform web request:\r\n" +
                "sydefenComponent:DoWebRequest(url, body, [requestType], [queryFormat], [authType], [user], [password], [headers])");
                code.Add("requestType: GET=0, PUT=1, POST=2, DELETE=3");
                code.Add("queryFormat: Unspecified=0, TEXT_HTML=1, APPLICATION_JSON=2, APPLICATION_XML=3, APPLICATION_URL_ENCODED=4, TEXT_XML=5, TEXT_JSON=6, TEXT_PLAIN=7, MULTIPART_FORM_DATA=8, VND_API_PLUS_JSON=9, APPLICATION_FORM_URL_ENCODED=10, APPLICATION_JSONP=11");
                code.Add("authType: None=0, Basic=1, HttpBasic=2, BearerToken=3");
                code.Add("\r\nGet last web request error:\r\n" +
                "sydefenComponent:WebRequestGetLastError()");
                code.Add("\r\nGet last web request status code:\r\n" +
                "sydefenComponent:WebRequestGetLastStatus()");
                code.Add("\r\nSleep/Delay function:\r\n" +
                    "sydefenComponent:Sleep(delayInMs)");
                code.Add("\r\nConvert DataPointValue function:\r\n" +
                    "convertedValue = sydefenComponent:GetValueFromDpt(value)");
                code.Add("\r\nINPUTS:");
                if (_inputs != null)
                {
                    foreach (LuaChannel c in _inputs.Values)
                    {
                        // Array channels are listed as a range, e.g. name "In" with 4 elements
                        // gives "In[0]...In[3]".
                        if (c.NumberOfElements == 1)
                            code.Add(c.Name);
                        else
                            code.Add(string.Format("{0}[0]...{1}[{2}]", c.Name, c.Name, c.NumberOfElements - 1));
                    }
                }
                code.Add("\r\nOUTPUTS:");
                if (_outputs != null)
                {
                    foreach (LuaChannel c in _outputs.Values)
                    {
                        if (c.NumberOfElements == 1)
                            code.Add(c.Name);
                        else
                            code.Add(string.Format("{0}[0]...{1}[{2}]", c.Name, c.Name, c.NumberOfElements - 1));
                    }
                }
                code.Add("\r\n" + HeaderEndMarker);
            }
            else
            {
                code.Add(HeaderStartMarker);
                code.Add("\r\n" + "\tCheck if a specific input was a trigger (add \"_triggered\" at the end of the input name):\r\n" + "\tif inputName_triggered == True:\r\n" + "\tif inputArrayName_triggered[index] == True: ...");
                code.Add("\r\n" + "\tGet last value of an input (add \"_lastValue\" at the end of the input name ):\r\n" + "\tlastValueOfVariable = channelName_lastValue\r\n" + "\tlastValueOfArrayElement = channelArrayName_lastValue[index]");
                code.Add("\r\n" + "\tDirect set an output datapoint within the script (will be set even if the script still runs [e.g. waiting or processing]):\r\n" + 
                    "\tSydefen_SetOutputSp(\"outputName\", valueToSet)\r\n" +
                    "\tSydefen_SetOutputSp(\"outputName\", valueToSet, forceOutput)\r\n" +
                    "\tSydefen_SetOutputSp(\"outputArrayName\", valueToSet, index)\r\n" +
                    "\tSydefen_SetOutputSp(\"outputArrayName\", valueToSet, index, forceOutput)");
                code.Add("\r\n" + "\tDirect set an output datapoint with definition of the CYTEZA DPT within the script (will be set even if the script still runs [e.g. waiting or processing]):\r\n" + "\tSydefen_SetOutputSpAsDpt(\"outputName\", valueToSet, dataPointType)" + "\r\n" + "\t   valid dataPointTypes are DataPointByteArrayValue and DataPoint1OctetGenericValue - DataPoint14OctetGenericValue and the input values have to be of type byte array");
                code.Add("\r\n" + "\tDirect read the current input datapoint within the script (will be read the current value even if the script still runs [e.g. waiting or processing]):\r\n" + 
                    "\tSydefen_ReadInputSp(\"inputName\")\r\n" + 
                    "\tSydefen_ReadInputSp(\"inputArrayName\", index)");
                code.Add("\r\n" + "\tPrint text to the debug output:\r\n" + 
                    "\tSydefen_SetOutputSp(\"#DEBUG#\", text, True)\r\n" +
                    "\tSydefen_SetOutputSp(\"#DEBUG_VERBOSE#\", text, True)");
                code.Add("\r\n" + "\tStore a value (can be read on a later script run):\r\n" + "\tSydefen_StoreValue(\"freeKeyName\", valueToStore)");
                code.Add("\r\n" + "\tStore a value persistant (can be read on a later script run, even after project is reloaded):\r\n" + "\tSydefen_StoreValue(\"freeKeyName\", valueToStore, True)");
                code.Add("\r\n" + "\tRecall a stored value:\r\n" + "\tstoredValue = Sydefen_RecallValue(\"freeKeyName\")");
                code.Add("\r\n" + "\tRemove a stored value from the storage:\r\n" + "\tSydefen_RemoveValueFromStorage(\"freeKeyName\")");
                code.Add("\r\n" + "\tClear the storage:\r\n" + "\tSydefen_ClearStorage()");
                code.Add("\r\n" + "\tPerform web request:\r\n" + "\tSydefen_DoWebRequest(url, body, [requestType], [queryFormat], [authType], [user], [password], [headers])");
                code.Add("\t\trequestType: GET=0, PUT=1, POST=2, DELETE=3");
                code.Add("\t\tqueryFormat: Unspecified=0, TEXT_HTML=1, APPLICATION_JSON=2, APPLICATION_XML=3, APPLICATION_URL_ENCODED=4, TEXT_XML=5, TEXT_JSON=6, TEXT_PLAIN=7, MULTIPART_FORM_DATA=8, VND_API_PLUS_JSON=9, APPLICATION_FORM_URL_ENCODED=10, APPLICATION_JSONP=11");
                code.Add("authType: None=0, Basic=1, HttpBasic=2, BearerToken=3");
                code.Add("\r\n" + "\tGet last web request error:\r\n" + "\tSydefen_WebRequestGetLastError()");
                code.Add("\r\n" + "\tGet last web request status code:\r\n" + "\tSydefen_WebRequestGetLastStatus()");
                code.Add("\r\n" + "\tConvert DataPointValue function:\r\n" + "\tconvertedValue = Sydefen_GetValueFromDpt(value)");
                code.Add("\r\nINPUTS:");
                if (_inputs != null)
                {
                    foreach (LuaChannel c in _inputs.Values)
                    {
                        if (c.NumberOfElements == 1)
                            code.Add(c.Name);
                        else
                            code.Add(string.Format("{0}[0]...{1}[{2}]", c.Name, c.Name, c.NumberOfElements - 1));
                    }
                }
                code.Add("\r\nOUTPUTS:");
                if (_outputs != null)
                {
                    foreach (LuaChannel c in _outputs.Values)
                    {
                        if (c.NumberOfElements == 1)
                            code.Add(c.Name);
                        else
                            code.Add(string.Format("{0}[0]...{1}[{2}]", c.Name, c.Name, c.NumberOfElements - 1));
                    }
                }
                code.Add("\r\n" + HeaderEndMarker);
            }

            // Lines are joined with CRLF, so the "\r\n" prefixes inside entries give blank
            // separator lines.
            return string.Join("\r\n", code);
        }
        /// <summary>
        /// Removes everything up to the last line containing the end marker. Without a marker all
        /// lines are kept; a null input gives an empty string.
        /// </summary>
        private string GetCodeWithoutHeader(string luaCode)
        {
            if (luaCode == null)
                luaCode = string.Empty;
            List<string> lines = luaCode.Replace("\r\n", "\n").Split('\n').ToList<string>();
            List<string> codeWithoutHeader = new List<string>();
            int headerEndLineIndex = -1;
            for(int i=0; i < lines.Count; i++)
            {
                if (lines[i].Contains(HeaderEndMarker))
                    headerEndLineIndex = i;
            }
            for (int i = headerEndLineIndex+1; i < lines.Count ; i++)
            {
                codeWithoutHeader.Add(lines[i]);
            }

            return string.Join("\r\n", codeWithoutHeader).Trim();
        }
        /// <summary>
        /// Keeps lines until the first start marker. Code that begins with the generated header
        /// therefore comes back empty.
        /// </summary>
        private string GetCodeWithoutFooter(string luaCode)
        {
            List<string> lines = luaCode.Replace("\r\n", "\n").Split('\n').ToList<string>();
            List<string> codeWithoutFooter = new List<string>();
            foreach (string line in lines)
            {
                if (line.Contains(HeaderStartMarker))
                    break;

                codeWithoutFooter.Add(line);
            }

            return string.Join("\r\n", codeWithoutFooter);
        }
        #endregion HeaderFooter

        #region DynmaicSharedProperties
        /// <summary>
        /// Returns false when trimming throws; the error is only logged.
        /// </summary>
        private bool SetDynamicSharedProperties(LuaChannelList newList)
        {
            bool ok = true;
            try
            {
                LuaChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SpHandler_ValueReceived, newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {

                SimpleTrace.Error(e.ToString());
                ok = false;
            }

            return ok;
        }
        #endregion DynmaicSharedProperties

        #region DataProcessing
#if REPEATED_DEFINITIONS
        // These two repeat the classes of LuaComponent.ChannelMapAndConfigAccess.cs, whose one-argument SpecialTriggerData
        // is the form the component creates; the repeat stays out of the build.
        struct SpTriggerData
        {
            public SharedProperty sp;
            public object value;

            public SpTriggerData(SharedProperty sp, object value)
            {
                this.sp = sp;
                this.value = value;
            }
        }

        struct SpecialTriggerData
        {
            public string name;
            public object value;

            public SpecialTriggerData(string name, object value)
            {
                this.name = name;
                this.value = value;
            }
        }
#endif

        /// <summary>
        /// Values arriving before the component is initialized are queued and processed by the next
        /// drain. Any exception is swallowed so the sender is never affected.
        /// </summary>
        private void SpHandler_ValueReceived(object Value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (DriverActivated)
                {
                    _SpTriggerQueue.Enqueue(new SpTriggerData(sharedProperty, Value));

                    if (_initialized)
                        ProcessQueues_ProcessingImplementationSpecific();
                }
            }
            catch
            { }
        }
        /// <summary>
        /// In the Task mode at most one worker drains the queues; luaTaskRunning stays true until
        /// the worker clears it in ProcessSpTriggerQueue or ProcessSpecialTriggerQueue.
        /// </summary>
        private void ProcessQueues_ProcessingImplementationSpecific()
        {
            if (this._Property_ProcessingImplementation == ParalleProcessImplementation.CopyMyGory_ThereIsNoGodInAsyncAndEverythingIsAllowedSoICanDoWhatEverIWant)
            {
                ProcessSpTriggerQueue();
                ProcessSpecialTriggerQueue();
            }
            else if(this._Property_ProcessingImplementation == ParalleProcessImplementation.TaskClassWithCleanSolution)
            {
                bool startTask = false;
                lock (luaTaskRunningLock)
                {
                    if (luaTaskRunning == false)
                        startTask = true;
                    luaTaskRunning = true;
                }
                if (startTask)
                {
                    Task.Factory.StartNew(() =>
                    {
                        ProcessSpTriggerQueue();
                        ProcessSpecialTriggerQueue();
                    });
                }
            }
        }
        /// <summary>
        /// Each special trigger starts a run with array index -1, the value used for single
        /// channels.
        /// </summary>
        private void ProcessSpecialTriggerQueue()
        {
            try
            {
                while (_SpecialTriggerQueue.Count > 0)
                {
                    SpecialTriggerData d;
                    if (_SpecialTriggerQueue.TryDequeue(out d))
                    {
                        try
                        {
                            if (DriverActivated)
                                CallScriptDelayed(d.name, -1);
                        }
                        catch (Exception e)
                        { PrintMessageToDebugSp("ProcessSpecialTriggerQueue() exception in inner catch: " + e.Message, false, true); }
                    }
                }

            }
            catch { }
            lock (luaTaskRunningLock)
            {
                luaTaskRunning = false;
            }
        }
        private void ProcessSpTriggerQueue()
        {
            try
            {

                while (_SpTriggerQueue.Count > 0)
                {
                    SpTriggerData d;
                    if (_SpTriggerQueue.TryDequeue(out d))
                    {
                        try
                        {
                            SharedProperty sp = d.sp;
                            object val = CastValue(d.value);

                            LuaChannel triggerChannel = null;
                            int inputArrayIndex = -1;
                            if (_spIdTochannelMap.ContainsKey(sp.SPID.ID))
                            {

                                LuaChannelData cd = _spIdTochannelMap[sp.SPID.ID];
                                triggerChannel = cd.channel;
                                inputArrayIndex = cd.arrayIndex;
                            }

                            // Values for properties not mapped to a channel are dropped.
                            if (triggerChannel == null)
                                continue;

                            //At the beginning if start trigger delay is [0]ms wait until the value is set correctly in script
                            if (DriverActivated && triggerChannel.UseAsTriggerInput && this._Property_ProcessingDelay == 0)
                            {
                                inputCurrentValueSyncObject.WaitOne(100);
                                inputCurrentValueSyncObject.Reset();
                            }


                            triggerChannel.SetCurrentValue(val, inputArrayIndex);

                            //Trigger only on changes
                            if ((_Property_Trigger == Trigger.OnChange || _Property_Trigger == Trigger.OnChangedList) && triggerChannel.UseAsTriggerInput)
                            {
                                if (DriverActivated)
                                    CallScriptDelayed(triggerChannel.Name, inputArrayIndex);
                            }
                        }
                        catch (Exception e)
                        { PrintMessageToDebugSp("ProcessSpTriggerQueue() exception in inner catch: " + e.Message, false, true); }
                    }
                }

            }
            catch { }
            lock (luaTaskRunningLock)
            {
                luaTaskRunning = false;
            }
        }
        /// <summary>
        /// Normalizes incoming values to .NET types. Unsigned is checked before signed, so values
        /// that pass both checks become UInt64; anything not recognized is passed through
        /// unchanged.
        /// </summary>
        private object CastValue(object value)
        {
            object val = value;
            if (SydefenValueChecker.IsBoolean(value))
            {
                val = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
            else if (SydefenValueChecker.IsString(value))
            {
                val = SydefenValueConverter.ConvertToStringDotNetType(value);
            }
            else if (SydefenValueChecker.IsUnsignedInteger(value))
            {
                val = Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }
            else if (SydefenValueChecker.IsSignedInteger(value))
            {
                val = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }
            else if (SydefenValueChecker.IsNumeric(value))
            {
                val = SydefenValueConverter.ConvertToNumericDotNetType(value);
            }

            return val;
        }

        /// <summary>
        /// Polling fallback that drains both queues every 50 ms until a stop is requested.
        /// </summary>
        private void TriggerThreadFunction()
        {
            PrintMessageToDebugSp("TriggerThreadFunction() started.", false, true);
            while (StopRequested == false)
            {
                ProcessSpTriggerQueue();
                ProcessSpecialTriggerQueue();
                Thread.Sleep(50);
            }

            PrintMessageToDebugSp("TriggerThreadFunction() ended.", false, true);
        }


        /// <summary>
        /// With no delay, each trigger starts a run right away with only itself marked as
        /// triggered. Otherwise the channel and index are added once to the pending set and the
        /// timer collects them.
        /// </summary>
        private void CallScriptDelayed(string triggerChannelName, int inputArrayIndex)
        {
            if (_Property_ProcessingDelay == 0)
            {
                Dictionary<string, List<int>> triggerChannelsDummy = new Dictionary<string, List<int>>();
                triggerChannelsDummy.Add(triggerChannelName, new List<int>() { inputArrayIndex });

                CallScriptAsTask(triggerChannelsDummy);
                return;
            }
            lock (triggerChannels)
            {
                try
                {
                    if (!triggerChannels.ContainsKey(triggerChannelName))
                    {
                        triggerChannels.Add(triggerChannelName, new List<int>() { inputArrayIndex });
                    }
                    else if (!triggerChannels[triggerChannelName].Contains(inputArrayIndex))
                        triggerChannels[triggerChannelName].Add(inputArrayIndex);
                }
                catch { }
            }



            SetupTimer(_Property_ProcessingDelay);
        }
        /// <summary>
        /// Merges a whole trigger set into the pending set without duplicate indexes, then restarts
        /// the delay.
        /// </summary>
        private void CallScriptDelayed(Dictionary<string, List<int>> triggerChannelsDummy, int delay)
        {
            lock (triggerChannels)
            {
                //copy to timer trigger
                try
                {


                    foreach (string key in triggerChannelsDummy.Keys)
                    {
                        if (!triggerChannels.ContainsKey(key))
                        {
                            triggerChannels.Add(key, triggerChannelsDummy[key]);
                        }
                        else
                        {
                            foreach (int i in triggerChannelsDummy[key])
                            {
                                if (!triggerChannels[key].Contains(i))
                                    triggerChannels[key].Add(i);
                            }
                        }
                    }
                }
                catch { }
            }
            SetupTimer(delay);
        }
        /// <summary>
        /// The interval is set only when the timer is first created; later calls with another
        /// delay, such as the 500 ms retry, reuse the first interval. AutoReset false makes it fire
        /// once per enable, and enabling an already running timer does not restart it, so the delay
        /// counts from the first trigger.
        /// </summary>
        private void SetupTimer(int delay)
        {
            delayedTrigger++;
            if (delayedScriptProcessingTimer == null)
            {
                delayedScriptProcessingTimer = new System.Timers.Timer();
                delayedScriptProcessingTimer.AutoReset = false;
                delayedScriptProcessingTimer.Enabled = false;
                delayedScriptProcessingTimer.Interval = delay;
                //Eventhandler for the timer
                delayedScriptProcessingTimer.Elapsed += DelayedScriptProcessingTimer_Elapsed;
            }
            lock (delayedScriptProcessingTimer)
            {
                try
                {
                    if (!delayedScriptProcessingTimer.Enabled)
                        delayedScriptProcessingTimer.Enabled = true;
                }
                catch { }
            }

        }

        /// <summary>
        /// Fires once after the delay and runs the script with all triggers gathered since the
        /// timer was started. delayedTrigger counts those calls, e.g. 3 changes within the delay
        /// give one run and a "3 trigger events collected" message.
        /// </summary>
        private void DelayedScriptProcessingTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (delayedTrigger > 1)
                PrintMessageToDebugSp(string.Format("Delayed Processing - {0} trigger events collected", delayedTrigger), false, true);

            delayedTrigger = 0;
            Dictionary<string, List<int>> Dummy = null;
            lock (triggerChannels)
            {
                // The pending set is copied and cleared under the lock, so triggers arriving
                // during the run start a new timer cycle instead of being lost.
                Dummy = new Dictionary<string, List<int>>(triggerChannels);
                triggerChannels.Clear();
            }

            if (DriverActivated)
                CallScriptAsTask(Dummy);
        }

        private void CallScriptAsTask(Dictionary<string, List<int>> triggerChannels = null)
        {
            // While a run is in progress and delaying is enabled, the triggers are merged into the
            // pending set and retried after 500 ms, so no trigger is lost and runs never overlap
            // here.
            if (_Property_DelayTriggerDuringProcessing == true && ScriptCalled == true)//if it needs additional time
            {
                CallScriptDelayed(triggerChannels, 500);
                return;
            }

            ScriptCalled = true;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    CallScript(triggerChannels);
                }
                catch (Exception e)
                {
                    PrintMessageToDebugSp("Exception calling the script function: " + e.Message, true, false);
                }
                // Reset also after an exception, so a failing script does not block later delayed
                // runs.
                ScriptCalled = false;
            });
        }
        /// <summary>
        /// ScriptLock lets only one script run at a time, including runs started by the timer and
        /// by immediate triggers.
        /// </summary>
        private void CallScript(Dictionary<string, List<int>> triggerChannels = null)
        {
            bool result = false;
            lock (ScriptLock)
            {
                Stopwatch sp = new Stopwatch();

                //store whole lua processing time
                sp.Start();

                _spOutScriptRunning?.SendValue(true);
                scriptRunning = true;

                Dictionary<string, object> vars = new Dictionary<string, object>();

                if (_Property_ScriptInterpreterConfig.Language == Language.Lua)
                {
                    result = CallScript_Lua(triggerChannels, out vars);
                }
                else if (_Property_ScriptInterpreterConfig.Language == Language.Python)
                {
                    result = CallScript_Python(triggerChannels, out vars);
                }

                if (result == true)
                {
                    bool success = true;
                    //readout the variables
                    foreach (string varName in _outputs.Keys)
                    {
                        try
                        {
                            // Outputs already set by the script during the run are skipped here so
                            // the end-of-script readout does not send them a second time.
                            if (ignoreOutputsAtScriptEnd != null && ignoreOutputsAtScriptEnd.Contains(varName))
                                continue;

                            object value = vars[varName];
                            LuaChannel channel = _outputs[varName];

                            if (channel == null)
                                continue;
                            if (channel.NumberOfElements == 1)
                            {
                                SharedProperty sp1 = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, -1));
                                if (sp1 != null)
                                {
                                    object lastValue = channel.LastValue;
                                    bool valueChanged = CheckValueChanged(lastValue, value);
                                    // When TriggerOutputsOnlyOnchange is off every run sends the
                                    // value; when it is on, an unchanged value is not sent but
                                    // LastValue is still updated.
                                    if (!channel.TriggerOutputsOnlyOnchange || (channel.TriggerOutputsOnlyOnchange && valueChanged))
                                        sp1.SendValue(value);
                                }
                                channel.LastValue = value; //save last value for input triggered items
                            }
                            else
                            {
                                // Array outputs must come back as object[]; any other type throws
                                // and marks the whole run as failed.
                                object[] valueArray = (object[])value;

                                // Without a stored array, all last values count as null, so with
                                // change-only sending every non-null element is sent on the first
                                // run.
                                object[] lastValueArray = new object[channel.NumberOfElements];
                                if (channel.LastValue != null && channel.LastValue.GetType() == typeof(object[]))
                                {
                                    lastValueArray = (object[])channel.LastValue;
                                }

                                for (int i = 0; i < channel.NumberOfElements; i++)
                                {

                                    try
                                    {
                                        // A returned array shorter than the channel leaves the
                                        // missing elements unsent and their last values unchanged.
                                        if (valueArray.Length > i)
                                        {
                                            object lastValue1 = lastValueArray[i];
                                            object value1 = valueArray[i];
                                            bool valueChanged1 = CheckValueChanged(lastValue1, value1);
                                            if (!channel.TriggerOutputsOnlyOnchange || (channel.TriggerOutputsOnlyOnchange && valueChanged1))
                                            {
                                                SharedProperty sp1 = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, i));
                                                if (sp1 != null)
                                                    sp1.SendValue(valueArray[i]);
                                            }
                                            if (channel.LastValue == null)
                                                channel.LastValue = new object[channel.NumberOfElements];
                                            ((object[])channel.LastValue)[i] = valueArray[i];
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        PrintMessageToDebugSp($"Exception in the LUA interpreter during processing of output {varName} [{i}]: " + ExceptionHelper.GetaAllMessages(e), true);
                                    }
                                }

                            }

                        }
                        catch (Exception e)
                        {
                            PrintMessageToDebugSp("Exception in the LUA interpreter during processing of output " + varName + ": " + ExceptionHelper.GetaAllMessages(e), true);
                            success = false;
                        }
                    }

                    result = success;
                }

                sp.Stop();
                _spOutScriptProcessDuration.SendValue(sp.Elapsed.TotalMilliseconds);
                _spOutScriptRunning?.SendValue(false);
                // The error output is sent only when the result differs from the previous run, so
                // it behaves as a state, not an event. The finished output is sent after every
                // run.
                if (_lastResult != result)
                {
                    if (_spOutScriptError != null) _spOutScriptError.SendValue(!result);
                }
                _spOutScripFinished?.SendValue(true);
                _lastResult = result;
                scriptRunning = false;
            }
        }


        /// <summary>
        /// Booleans become the integers 1 and 0 here, and PatchCodeForPython converts them back
        /// with bool() inside the script. Integers go through Int64 and BigInteger into PyInt; a
        /// value that fails that conversion falls through to FromManagedObject at the end.
        /// </summary>
        private static object ConvertToPythonType(object value)
        {
            // A null value still yields a PyObject, so the caller always gets something to assign.
            if (value == null)
                return Python.Runtime.PyObject.FromManagedObject(value);

            if (SydefenValueChecker.IsNumeric(value))
            {
                if (SydefenValueChecker.IsInteger(value))
                {
                    value = SydefenValueConverter.ConvertToInt64(value);
                }
                else if (SydefenValueChecker.IsFloat(value))
                {
                    value = SydefenValueConverter.ConvertToDoubleDotNetType(value);
                }
            }
            else if (SydefenValueChecker.IsBoolean(value))
            {
                value = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                value = ((bool)value ? 1 : 0);
            }
            else if (SydefenValueChecker.IsString(value))
            {
                value = SydefenValueConverter.ConvertToStringDotNetType(value);
            }


            // An unsigned value above Int64.MaxValue makes Convert.ToInt64 throw; the catch lets
            // it fall through to the generic wrapper instead of aborting the conversion.
            if (value is int || value is long)
            {
                try
                {
                    BigInteger valueBig = new BigInteger(Convert.ToInt64(value));
                    return new PyInt(valueBig);
                }
                catch (Exception)
                {   //Exception must be handled, because new PyInt will not work
                }
            }
            else if (value is double)
            {
                return new Python.Runtime.PyFloat((double)value);
            }
            else if (value is bool)
            {
                return Python.Runtime.PyObject.FromManagedObject(value);
            }
            else if (value is string)
            {
                return new Python.Runtime.PyString((string)value);
            }
            else if (value is System.Array array)
            {
                var pyList = new PyList();
                foreach (var item in array)
                {
                    var pyItem = ConvertToPythonType(item);
                    if (pyItem is PyObject)
                        pyList.Append((PyObject)pyItem);
                    else
                        pyList.Append(Python.Runtime.PyObject.FromManagedObject(value));
                }
                return pyList;
            }

            return Python.Runtime.PyObject.FromManagedObject(value);

        }

        /// <summary>
        /// The code argument is patched and returned; _CodeToUse_Patched is set from _CodeToUse,
        /// not from the result.
        /// </summary>
        private string PatchCodeForPython(string code)
        {
            _CodeToUse_Patched = _CodeToUse;

            List<string> patchedCodeLines = new List<string>();

            // Every channel name is declared global inside ScriptFunc so assignments in the script
            // write the interpreter-level variables read back afterwards instead of creating
            // locals.
            foreach (LuaChannel ch in _outputs.Values)
                patchedCodeLines.Add("    global " + ch.Name);
            foreach (LuaChannel ch in _inputs.Values)
                patchedCodeLines.Add("    global " + ch.Name);

            foreach (LuaChannel ch in _inputs.Values)
                patchedCodeLines.Add("    global " + ch.Name + "_triggered");
            patchedCodeLines.Add("    global _init_triggered");
            patchedCodeLines.Add("    global _cyclic_triggered");
            patchedCodeLines.Add("    global _tcpserver_client_connected");
            patchedCodeLines.Add("    global _tcpserver_client_disconnected");
            patchedCodeLines.Add("    global _tcpserver_data_received");
            patchedCodeLines.Add("    global _tcpclient_connected");
            patchedCodeLines.Add("    global _tcpclient_disconnected");
            patchedCodeLines.Add("    global _tcpclient_data_received");

            // Trigger flags are turned back into Python booleans, so scripts can compare them with
            // "== True" as the help header shows. Array channels get one line per element, e.g.
            // NumberOfElements 3 adds lines for [0], [1] and [2].
            foreach (LuaChannel ch in _inputs.Values)
            {
                if (ch.NumberOfElements == 1)
                {
                    patchedCodeLines.Add("    " + ch.Name + "_triggered = bool(" + ch.Name + "_triggered)");
                }
                else
                {
                    for (int i = 0; i < ch.NumberOfElements; i++)
                    {
                        patchedCodeLines.Add(string.Format("    {0}_triggered[{1}] = bool({2}_triggered[{3}])", ch.Name, i, ch.Name, i));
                    }
                }
            }
            // Inputs are wrapped in bool() only when the current managed value is a bool, because
            // ConvertToPythonType hands booleans to Python as 1 or 0. Non-boolean inputs keep
            // their numeric or string type.
            foreach (LuaChannel ch in _inputs.Values)
            {
                if (ch.NumberOfElements == 1)
                {
                    if (ch._currentValue is bool)
                    {
                        patchedCodeLines.Add("    " + ch.Name + " = bool(" + ch.Name + ")");
                    }
                }
                else
                {
                    for (int i = 0; i < ch.NumberOfElements; i++)
                    {
                        // The element test needs the array form of _currentValue; a scalar value
                        // on an array channel adds no line for that element.
                        if (ch._currentValue is object[] && ((object[])ch._currentValue)[i] is bool)
                        {
                            patchedCodeLines.Add(string.Format("    {0}[{1}] = bool({2}[{3}])", ch.Name, i, ch.Name, i));
                        }
                    }
                }
            }
            patchedCodeLines.Add("    _init_triggered = bool(_init_triggered)");
            patchedCodeLines.Add("    _cyclic_triggered = bool(_cyclic_triggered)");
            patchedCodeLines.Add("    _tcpserver_client_connected = bool(_tcpserver_client_connected)");
            patchedCodeLines.Add("    _tcpserver_client_disconnected = bool(_tcpserver_client_disconnected)");
            patchedCodeLines.Add("    _tcpserver_data_received = bool(_tcpserver_data_received)");
            patchedCodeLines.Add("    _tcpclient_connected = bool(_tcpclient_connected)");
            patchedCodeLines.Add("    _tcpclient_disconnected = bool(_tcpclient_disconnected)");
            patchedCodeLines.Add("    _tcpclient_data_received = bool(_tcpclient_data_received)");
            // The marker matches only when "def ScriptFunc():" stands on its own line with CRLF
            // endings before and after; with other line endings or spacing nothing is inserted.
            // A CRLF follows the generated lines, so the script's own first body line still
            // follows on its own line after them.
            return code.Replace("\r\ndef ScriptFunc():\r\n", "\r\ndef ScriptFunc():\r\n" + string.Join("\r\n", patchedCodeLines) + "\r\n");
        }
        #endregion DataProcessing
    }
}
