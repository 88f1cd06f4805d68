/*
 * A Sydefen component template that exposes a configurable list of channels as dynamic shared
 * properties and gates their incoming values behind a driver on/off switch. InitStaticProperties
 * registers the stored properties and the fixed shared properties (driver switch, debug output,
 * verbose input), and InitDynamicProperties adds one shared property per channel. AfterLoad then
 * links channels to their shared property IDs and copies the stored DriverOnOff into the runtime
 * DriverActivated flag. Once all components are on, the driver state is published and, if active,
 * init runs on a background task; TurnOff, SimulationOff and Dispose queue CleanUp on a task.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.ComponentTemplate;
using Sydefen.Definitions.Info;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Text;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.ComponentTemplate
{
    public class ComponentTemplateComponent : SydefenComponent
    {
        public ComponentTemplateComponent()
            : base()
        {
        }

        /// <summary>
        /// Typed wrapper over the "Channels" value; the cast assumes the stored value is the
        /// ChannelList registered in InitStaticProperties.
        /// </summary>
        public Sydefen.Definitions.ComponentTemplate.ChannelList _Property_Channels
        {
            get
            {
                return (Sydefen.Definitions.ComponentTemplate.ChannelList)this.GetValue("Channels");
            }
            set
            {
                this.SetValue("Channels", value);
            }
        }

        /// <summary>
        /// Stored setting; DriverActivated is copied from it on AfterLoad, TurnOn and a DriverOnOff
        /// trigger, while the shared property handler changes only DriverActivated.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get
            {
                return (bool)this.GetValue("DriverOnOff");
            }
            set
            {
                this.SetValue("DriverOnOff", value);
            }
        }

        /// <summary>
        /// Gates messages that PrintMessageToDebugSp marks as verbose-only; set through the
        /// DebugVerbose shared property.
        /// </summary>
        bool Verbose = false;
        /// <summary>
        /// Starts true, but AfterLoad replaces it with the stored DriverOnOff, whose default is
        /// false.
        /// </summary>
        bool DriverActivated = true;
        SharedProperty _spOutDebug;
        SharedProperty _spInVerbose;
        SharedProperty _spInOutDriverOnOff;
        /// <summary>
        /// Filled in SendValuesAfterAllComponentsAreTurnedOn; debug messages sent earlier carry an
        /// empty name and id.
        /// </summary>
        string compId = "";
        string compName = "";



        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Defaults are an empty channel list and driver off.
            base.AddProperty("Channels", typeof(Sydefen.Definitions.ComponentTemplate.ChannelList), 0, new Sydefen.Definitions.ComponentTemplate.ChannelList());
            base.AddProperty("DriverOnOff", typeof(bool), 0, false);

            // Accepts a plain bool or a DataPointBooleanValue; the handler checks the value with
            // IsBoolean before using it.
            _spInOutDriverOnOff = this.SharedProperties.AddSharedProperty(this.GetID, "Sp_DriverOnOff", typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue), new System.Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);

            _spOutDebug = this.SharedProperties.AddSharedProperty(this.GetID, "Debug", typeof(string), null, true);
            _spInVerbose = this.SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new System.Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            this.compId = ID.ToString();
            this.compName = Name.ToString();

            // Init runs on a pool task so this callback does not wait for it.
            if (this.DriverActivated)
            {
                Task.Factory.StartNew(() =>
                {
                    InitComponentTemplate();
                });
            }

            // Sent in both states so other components see the driver state even when it is off.
            this._spInOutDriverOnOff.SendValue(new Sydefen.Definitions.DataPoint.DataPointBooleanValue(this.DriverActivated));
        }

        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Only a non-empty DisplayName overwrites the shared property's display name; unknown
            // names are ignored.
            if (string.IsNullOrEmpty(spName) || spinf == null) return;

            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null)
            {
                if (!string.IsNullOrEmpty(spinf.DisplayName))
                {
                    sp.DisplayName = spinf.DisplayName;
                }
            }
        }

        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string result;
            try
            {
                // Keeps everything before the last underscore, adds "#" and the resource text,
                // e.g. "Ch1_Value" with text "Value" gives "Ch1#Value". With no underscore,
                // LastIndexOf gives -1, Substring throws, and the catch returns spName unchanged.
                int chr = spName.LastIndexOf("_", StringComparison.Ordinal);
                result = spName.Substring(0, chr) + "#";
                string localName = PDRes.GetString(resKeySuffix);
                if (!string.IsNullOrEmpty(localName))
                {
                    result += localName;
                }
                else
                {
                    // An empty resource text also falls back to the untouched name.
                    result = spName;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                result = spName;
            }
            return result;
        }


        public override void SimulationOff()
        {
            // CleanUp is queued before the base call, so it may run during or after
            // base.SimulationOff.
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.SimulationOff();
        }

        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            // TickCount is in milliseconds; the difference logged below is the elapsed time.
            int startTime = System.Environment.TickCount;


            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - startTime));
            PrintMessageToDebugSp("Clean up done.");
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();


            FillChannelMap();

            foreach (Sydefen.Definitions.ComponentTemplate.Channel currentChannel in this._Property_Channels.Values)
            {
                // Each channel gets its shared property name from its own name and
                // "SpNameSuffixValue"; all of them route incoming values to
                // SpHandler_ValueReceived.
                base.SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.ComponentTemplate.HelperFunctions.GetSpNameFromChannelName(currentChannel.Name, "SpNameSuffixValue"), currentChannel.GetTypeSending(), currentChannel.GetTypeReceiving(), SpHandler_ValueReceived, null, false, false);
            }

        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (Sydefen.Definitions.ComponentTemplate.Channel actChannel in _Property_Channels.Values)
            {
                // Looked up by the channel's Name; a channel without a match keeps its previous
                // SPID.
                SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(actChannel.Name);
                if (sp != null)
                {
                    actChannel.SPID = sp.SPID;
                }
            }
            DriverActivated = this._Property_DriverOnOff;
            RuntimeValuesLoad();
        }

        public override void Dispose()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.Dispose();
        }

        #region TurnOff and TurnOn
        public override void TurnOn()
        {
            base.TurnOn();
            // Re-reads the stored setting, discarding any change made only through the driver
            // shared property.
            DriverActivated = this._Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.TurnOff();
        }
        #endregion

        #region Triggering

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class handles its own properties first; only when it returns false are
            // Channels and DriverOnOff handled here, and other names stay false.
            bool bResult = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!bResult)
            {
                if (sInternalPropertyName == "Channels")
                {
                    bResult = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    bResult = TriggerDriverOnOff(value, ref errorMessage);
                }
            }
            return bResult;
        }

        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            var res = false;
            try
            {
                // Convert.ToBoolean throws for values such as "yes"; the catch then sets
                // ErrorMessage and the method returns false.
                this._Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = this._Property_DriverOnOff;
                res = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return res;
        }

        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            var res = false;
            try
            {
                // A value that is not a ChannelList throws InvalidCastException, which is reported
                // through ErrorMessage.
                Sydefen.Definitions.ComponentTemplate.ChannelList NewList = (Sydefen.Definitions.ComponentTemplate.ChannelList)Value;

                // Both the new list and the current _Property_Channels go to the trimmer;
                // FillChannelMap runs even when this returns false.
                res = SetDynamicSharedProperties(NewList);

                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return res;
        }

        /// <summary>
        /// this function creates the dynamic shared properties regarding of the config list
        /// and deletes all needles dynamic shared properties regarding of the config list
        /// </summary>
        /// <param name="newList"></param>
        /// <returns></returns>
        private bool SetDynamicSharedProperties(Sydefen.Definitions.ComponentTemplate.ChannelList newList)
        {
            bool bResult = true;
            try
            {
                // Any exception from the trimmer is logged and turned into a false result for
                // TriggerChannelsChanged.
                ChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SpHandler_ValueReceived, newList, _Property_Channels, ComponentCommunicationFacade.Singleton);              
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bResult = false;
            }
            return bResult;
        }

        private void SpHandler_ValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Values arriving while the driver is off are dropped before any lookup.
            if (!this.DriverActivated) return;

            Sydefen.Definitions.ComponentTemplate.Channel selectedChannel = null;
            bool bResult;

            foreach (Sydefen.Definitions.ComponentTemplate.Channel currentChannel in this._Property_Channels.Values)
            {
                // The first channel whose Name equals the shared property's Name wins; values for
                // unknown names are ignored.
                if (currentChannel.Name.Equals(sharedProperty.Name))
                {
                    selectedChannel = currentChannel;
                    break;
                }
            }
            if (selectedChannel == null) return;

            bResult = false;
            try
            {
                bResult = true;
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(ex));
            }
        }

        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Non-boolean values leave Verbose unchanged.
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newOnOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                // Only transitions start work: off to on queues init, on to off queues cleanup,
                // and a repeated value starts nothing.
                if (newOnOff == true && DriverActivated == false)
                {
                    Task.Factory.StartNew(() =>
                    {
                        InitComponentTemplate();
                    });
                }
                else if (newOnOff == false && DriverActivated == true)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                }

                // Set right after the task is queued, so the background work may still be running
                // when later values arrive.
                DriverActivated = newOnOff;
            }
        }


        private void InitComponentTemplate()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int startTime = System.Environment.TickCount;


            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - startTime));
        }


        #endregion



        public override bool ShowInDataPointListWindow()
        {
            return false;
        }


        #region Helper Functions

        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {
            // A verbose-only message is dropped unless Verbose is on; e.g. verboseOnly true with
            // Verbose false sends nothing.
            if (!verboseOnly || Verbose)
            {
                // The message is prefixed with the cached name, the id and a fixed marker string.
                string msg = compName + " (" + compId + ") Debug$%&" + message;

                // The field is null until InitStaticProperties has run, so earlier messages are
                // skipped here.
                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(msg);
                }

                // When traceLog is set, the message is also written to the trace at Error level,
                // whatever its content.
                if (traceLog)
                {
                    SimpleTrace.Error("ComponentTemplate: " + message);
                }
            }
        }

        private void RuntimeValuesStore()
        {

        }

        private void RuntimeValuesLoad()
        {

        }

        private void FillChannelMap()
        {

        }
        #endregion
    }//end of class

}//end of namespace
