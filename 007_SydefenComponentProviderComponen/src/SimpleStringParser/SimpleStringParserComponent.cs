/*
 * Sends fixed values on configured output shared properties whenever an incoming value, once
 * turned into a string, contains an output's reference value. The outputs come from a configurable
 * list property. InitDynamicProperties creates one shared property per list entry, AfterLoad
 * copies the resulting SPIDs back into the entries, and TriggerValue reconciles the shared
 * properties when a new list is set. A private lock object keeps that reconciliation and the
 * matching loop in SPHandler_Trigger from running at the same time.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions;
using Sydefen.DataPackets;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Utils.Formatting;
using Sydefen.ComponentUtils;
using Sydefen.Definitions.SimpleStringParser;



namespace Sydefen.ComponentProvider.Components.SimpleStringParser
{
    public class SimpleStringParserComponent : SydefenComponent
    {
        #region Properties

        public SharedProperty SPInString
        {
            get;
            set;
        }

        public SimpleStringParserOutputList _PropertyOutputs
        {
            get => (SimpleStringParserOutputList)GetValue("SimpleStringParserOutput");
            set => SetValue("SimpleStringParserOutput", value);
        }

        #endregion

        #region ComponentMethods

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("SimpleStringParserOutput", typeof(SimpleStringParserOutputList),
                (ushort)EPropertyFlags.Configurable, new SimpleStringParserOutputList());
            // The single input accepts any object type, and each value received on it goes to
            // SPHandler_Trigger.
            SPInString = this.SharedProperties.AddSharedProperty(GetID, "SimpleStringParser_SP_Input", new[] { typeof(object) }, this.SPHandler_Trigger, null, true, false);
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            foreach (SimpleStringParserOutput s in _PropertyOutputs.Values)
            {
                // Each output gets a shared property whose internal name is the entry's Name, so
                // AfterLoad can find it again by that name.
                SharedProperties.AddSharedProperty(GetID, s.Name, s.GetTypeSending(), s.GetTypeReceiving(), null, null, false, false);
            }
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            //Set alle SPIDS auf den richtigen Stand
            foreach (SimpleStringParserOutput s in _PropertyOutputs.Values)
            {
                // Entries with no shared property of that name keep whatever SPID they already
                // held.
                var sp = SharedProperties.GetSharedPropertyByInternalName(s.Name);
                if (sp != null)
                {
                    s.SPID = sp.SPID;
                }
            }
        }

        #region View DataReceived GetActualValue TurnOff FactoryReset GetObject AfterLoad

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!retVal)
            {
                // The output list is handled only when the base class did not handle the property.
                if (sInternalPropertyName == "SimpleStringParserOutput")
                    retVal = this.TriggerOutputsChanged(value, ref errorMessage);

            }
            return retVal;
        }

        private bool TriggerOutputsChanged(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            try
            {
                // A value that is not a SimpleStringParserOutputList throws here; the catch then
                // returns false with the exception message.
                var l = (SimpleStringParserOutputList)Value;
                lock (stringOutputList)
                {
                    // Runs under the same lock as the matching loop in SPHandler_Trigger, so a
                    // trigger never walks the outputs while they are being reconciled.
                    SharedPropertyCandidateListTrimmer.Trim(GetID, null, null, SharedProperties, l, this._PropertyOutputs, ComponentCommunicationFacade.Singleton);
                }
                retVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return retVal;
        }

        private void SPHandler_Trigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string tmpValueToSearchThrough = null;
            try
            {
                tmpValueToSearchThrough = SydefenValueConverter.ConvertToStringDotNetType(value);

                // If the converter yields null for a non-null value, ToString is used instead.
                if (tmpValueToSearchThrough == null && value != null)
                {
                    tmpValueToSearchThrough = value.ToString();
                }

                tmpValueToSearchThrough = DatatypeFormatter.Format(tmpValueToSearchThrough, "", null);
            }
            catch (Exception e)
            {
                SimpleTrace.Error("DateTimeSender - Error on trigger request: " + e);
            }

            // If formatting throws, the string from before that step is still matched.
            if (tmpValueToSearchThrough != null)
            {
                lock (stringOutputList)
                {
                    foreach (SimpleStringParserOutput s in _PropertyOutputs.Values)
                    {
                        // Uses an ordinal, case-sensitive substring test, and every matching
                        // output fires; for example "PUMP ON" with reference values "PUMP" and
                        // "ON" sends both.
                        if (tmpValueToSearchThrough.Contains(s.ReferenceValue))
                        {
                            // Relies on the SPID that AfterLoad stored in the entry.
                            SharedProperties.GetSharedProperty(s.GetSPID()).SendValue(s.SendValue);
                        }
                    }
                }
            }


        }



        private object stringOutputList = new object();

        #endregion
        #endregion
    }
}
