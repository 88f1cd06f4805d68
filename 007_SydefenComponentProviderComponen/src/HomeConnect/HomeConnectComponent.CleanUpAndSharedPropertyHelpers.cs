/*
 * Part of HomeConnectComponent that shuts down the HomeConnect connection when simulation is
 * switched off, rewrites dynamic shared-property names, and registers shared properties for each
 * channel's programs and options. SimulationOff starts CleanUp on a background task. CleanUp
 * detaches the event handlers, closes the connection, waits briefly for the event-handler thread
 * and then clears two state properties. AddProgramSps and AddOptionSps register properties only
 * when the channel knows the given program or option key, and the option key decides the data
 * types and which extra properties exist.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.HomeConnect;
using Sydefen.Definitions;
using Sydefen.Definitions.HomeConnect;
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.HomeConnect
{
    public partial class HomeConnectComponent : SydefenComponent
    {      

        /// <summary>
        /// Keeps everything up to and including the last '#' and appends the localized text for
        /// resKeySuffix, so "A#B#C" becomes "A#B#" plus that text. If spName has no '#',
        /// LastIndexOf gives -1 and Substring throws; the catch then returns spName unchanged.
        /// </summary>
        private String TranslateDynSpName(String spName, String resKeyMidFix, String resKeySuffix)
        {
            String retVal = "";

            try
            {
                Int32 index = spName.LastIndexOf("#", StringComparison.Ordinal);
                retVal = spName.Substring(0, index) + "#";

                String resKeySuffixLang = PDRes.GetString(resKeySuffix);
                // When the resource text is empty, the result ends with the bare '#'.
                if (resKeySuffixLang != "")
                {
                    retVal += resKeySuffixLang;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                retVal = spName;
            }

            return retVal;
        }

        public override void SimulationOff()
        {
            // CleanUp runs on the thread pool and is not awaited, so base.SimulationOff proceeds
            // at once and cleanup may still be running after this method returns.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.SimulationOff();
        }
   
        private void CleanUp()
        {

            SimpleTrace.Info("Component CleanUp started: " + Name);
            int start = Environment.TickCount;

            try
            {
                // Raised before anything is torn down.
                StopRequested = true;

                StopStatisticTimer();

                if (_HomeConnect != null)
                {
                    // Handlers are removed before Close so that events raised while the connection
                    // closes no longer reach this component.
                    _HomeConnect.OnDebug -= _HomeConnect_OnDebug;
                    _HomeConnect.OnEventStreamConnection -= _HomeConnect_OnEventStreamConnection;
                    _HomeConnect.OnConnection -= _HomeConnect_OnConnection;
                    _HomeConnect.OnEventStream -= _HomeConnect_OnEventStream;
                    _HomeConnect.OnRequestedUrl -= _HomeConnect_OnRequestedUrl;
                    _HomeConnect.Close();                    
                }

                int timeoutStart = Environment.TickCount;
                // Polls every 100 ms for at most about 2000 ms for the event-handler thread to
                // report that it has finished.
                while (_EventHanldlerThreadWorking == true && !Sydefen.Utils.TimeFunctions.IsTimeoutEllapsed(timeoutStart, 2000)) 
                {
                    System.Threading.Thread.Sleep(100);
                }
                if (_EventHanldlerThreadWorking == true)
                {
                    // The thread is aborted only if it is still working after the wait; the
                    // null-conditional call skips this when no thread was created.
                    _EventHanldlerThread?.Abort();
                }

                // Sending null clears the driver and event state outputs.
                _spOutDriverState?.SendValue(null);
                _spOutEventState?.SendValue(null);

            }
            catch (Exception ex)
            {
                // A failure skips the remaining steps but is logged at Info level, and the
                // completion log and debug message below still run.
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            // Elapsed time is the difference of Environment.TickCount values taken at entry and at
            // exit.
            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - start));
            PrintMessageToDebugSp("Clean up done.", false, false);
        }

        public void AddProgramSps(GetComponentIDDelegate delcompid, HomeConnectChannel ch, string spsuffix, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ProgramSelect, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ProgramStartStop)
        {
            // Nothing is registered unless the channel's program dictionary contains this key.
            if (ch.Programms.ContainsKey(spsuffix))
            {
                // The four program lists are read-only Boolean properties with no receive handler.
                SharedProperties.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<SelectablePrograms>"), typeof(Boolean));
                SharedProperties.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<StartablePrograms>"), typeof(Boolean));
                SharedProperties.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ActivePrograms>"), typeof(Boolean));
                SharedProperties.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<SelectedPrograms>"), typeof(Boolean));
                // Program selection accepts any object, while start/stop accepts only a Boolean;
                // each write is routed to its handler.
                SharedProperties.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ProgramsSelect>"), null, new Type[] { typeof(object) }, SPHandler_ProgramSelect);
                SharedProperties.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ProgramsStart>"), null, new Type[] { typeof(Boolean) }, SPHandler_ProgramStartStop);
            }
        }

        public void AddOptionSps(GetComponentIDDelegate delcompid, HomeConnectChannel ch, string spsuffix, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ProgramOption, bool addMinMax = false)
        {
            if (ch.SupportsProgramOption(spsuffix))
            {
                Type stateType = typeof(bool);
                Type writeType = typeof(object);

                // Takes the text after the last '#' as the option key. For
                // "X#BSH.Common.Option.Duration", index becomes 2 after the increment, giving
                // "BSH.Common.Option.Duration". With no '#', -1 becomes 0, and the whole suffix is
                // used.
                int index = spsuffix.LastIndexOf("#");

                string optionKey = spsuffix;
                index++;
                if (index > 0)
                {
                    optionKey = spsuffix.Substring(index, spsuffix.Length - index);
                }

                // These defaults apply to keys that match no branch below. Such keys get a Boolean
                // state, an object writer and no availability property.
                Boolean createOptionWriter = true;
                Boolean createOptionAvailable = false;

                // Analyse the option key to create the right write and state args
                /*************************************************
                 *     Coffe
                 *************************************************/
                if( optionKey.Equals("ConsumerProducts.CoffeeMaker.Option.FillQuantity"))
                {
                    // Numeric options use int for both the state and the written value and also
                    // get an availability property.
                    stateType = writeType = typeof(int);
                    createOptionAvailable = true;
                }                
                else if (optionKey.Equals("BSH.Common.Option.StartInRelative"))
                {
                    stateType = writeType = typeof(int);
                    createOptionAvailable = true;
                }
                /*************************************************
                 *     Oven
                 *************************************************/
                else if (optionKey.Equals("Cooking.Oven.Option.SetpointTemperature"))
                {
                    stateType = writeType = typeof(int);
                    createOptionAvailable = true;
                }
                else if (optionKey.Equals("BSH.Common.Option.Duration"))
                {
                    stateType = writeType = typeof(int);
                    createOptionAvailable = true;
                }
                else if (optionKey.Equals("BSH.Common.Option.FinishInRelative"))
                {
                    stateType = writeType = typeof(int);
                    createOptionAvailable = true;
                }
                else if (optionKey.Equals("Cooking.Oven.Option.FastPreHeat"))
                {
                    // On/off options use bool for both the state and the written value, plus an
                    // availability property.
                    stateType = writeType = typeof(bool);
                    createOptionAvailable = true;
                }
                /*************************************************
                 *     Dishwasher
                 *************************************************/
                else if (optionKey.Equals("Dishcare.Dishwasher.Option.BrillianceDry"))
                {
                    stateType = writeType = typeof(bool);
                    createOptionAvailable = true;
                }
                else if (optionKey.Equals("Dishcare.Dishwasher.Option.HygienePlus"))
                {
                    stateType = writeType = typeof(bool);
                    createOptionAvailable = true;
                }
                else if (optionKey.Equals("Dishcare.Dishwasher.Option.IntensivZone"))
                {
                    stateType = writeType = typeof(bool);
                    createOptionAvailable = true;
                }
                else if (optionKey.Equals("Dishcare.Dishwasher.Option.VarioSpeedPlus"))
                {
                    stateType = writeType = typeof(bool);
                    createOptionAvailable = true;
                }
                /*************************************************
                 *     Laundry (by using Default)
                 *************************************************/
                /*************************************************
                 *     Hood
                 *************************************************/
                else if (optionKey.Equals("Cooking.Common.Option.Hood.Boost"))
                {
                    stateType = writeType = typeof(bool);
                    createOptionAvailable = true;
                }
                /*************************************************
                 *     Default
                 *************************************************/
                else if (optionKey.Contains(".Option." ) /* SimpleUID */)
                {
                    stateType = typeof(string); // don't know anything about the write data type
                    // No writer is created for unrecognised options, so only the state and
                    // availability properties exist for them.
                    createOptionWriter = false;
                    createOptionAvailable = true;
                }

                // The state property is registered for every supported option, whichever branch
                // was taken.
                SharedProperties.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ProgramOptionsState>"), stateType);
                if(createOptionWriter == true)
                {
                    SharedProperties.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ProgramOptions>"), null, new Type[] { writeType }, SPHandler_ProgramOption);
                }
                if( createOptionAvailable == true)
                {
                    SharedProperties.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix, "<ProgramOptionsAvailable>"), typeof(bool));
                }

                if (addMinMax)
                {
                    // Min and max are plain properties under the suffix plus "_MIN" or "_MAX",
                    // with no receive handler. They use writeType, so for unrecognised options
                    // they stay typed as object.
                    SharedProperties.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix + "_MIN", "<ProgramOptions>"), writeType);
                    SharedProperties.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, spsuffix + "_MAX", "<ProgramOptions>"), writeType);
                }
            }
        }

    }

  
}
