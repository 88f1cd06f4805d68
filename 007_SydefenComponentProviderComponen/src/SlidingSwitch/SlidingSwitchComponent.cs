/*
 * Runs a switch with named outputs, each with an on value and an off value, where selecting one
 * output sends the previously selected output its off value and the new one its on value. Each
 * output and each input is registered as a shared property. A value arriving on input "X_in" is
 * turned into a command to the view naming output "X". The view is sent the output list after all
 * components are turned on. A view command with an output name leads to SetOutput, which uses
 * _CurrentActivatedOutput to know which output to switch off.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Facade;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.SlidingSwitch;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;
using System;
using System.Linq;

namespace Sydefen.ComponentProvider.Components.SlidingSwitch
{
    public class SlidingSwitchComponent : SydefenVisibleComponent
    {
        /// <summary>
        /// Output switched on most recently, kept so the next SetOutput can send its off value
        /// first; null until the first successful SetOutput.
        /// </summary>
        private SlidingSwitchOutput _CurrentActivatedOutput = null;

        /// <summary>
        /// Backed by the property store under "SlidingSwitchOutputs", the same key TriggerValue
        /// checks when this list is replaced.
        /// </summary>
        public SlidingSwitchOutputList _Property_Outputs { get => (SlidingSwitchOutputList)base.GetValue("SlidingSwitchOutputs"); set => base.SetValue("SlidingSwitchOutputs", value); }
        public SlidingSwitchInputList _Property_Inputs { get => (SlidingSwitchInputList)base.GetValue("SlidingSwitchInputs"); set => base.SetValue("SlidingSwitchInputs", value); }

        /// <summary>
        /// Used only by the input handler, so input values reaching it at the same time are handled
        /// one after another.
        /// </summary>
        private readonly object _Lock = new object();

        public SlidingSwitchComponent() : base()
        {
            IsLockable = true;
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // Outputs are visible only at runtime and inputs are hidden; both start as empty
            // lists.
            base.AddProperty("SlidingSwitchOutputs", typeof(SlidingSwitchOutputList), DP_Visibility.OnlyRuntime, new SlidingSwitchOutputList());
            base.AddProperty("SlidingSwitchInputs", typeof(SlidingSwitchInputList), DP_Visibility.Hidden, new SlidingSwitchInputList());
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (SlidingSwitchOutput output in _Property_Outputs.Values)
            {
                // Outputs get no receive handler, so they are only used to send on or off values.
                base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), output.Name, output.GetTypeSending(), output.GetTypeReceiving(), null, null, false, false);
            }

            foreach (SlidingSwitchInput input in _Property_Inputs.Values)
            {
                // Each input gets SPHandler_OtherSliderValueReceived, so a value arriving on it
                // selects the output of the same name.
                base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID), input.Name, input.GetTypeSending(), input.GetTypeReceiving(), SPHandler_OtherSliderValueReceived, null, false, false);
            }
        }

        public override void SendConfigurationAfterAllComponentsAreTurnedOn()
        {
            base.SendConfigurationAfterAllComponentsAreTurnedOn();

            SendOutputListToViewModel();
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (SlidingSwitchOutput output in _Property_Outputs.Values)
            {
                // Copies the SPID of the shared property with the output's name so that GetSPID
                // later finds it; if no property has that name, the SPID is left as it was.
                SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(output.Name);
                if (null != sp)
                {
                    output.SPID = sp.SPID;
                }
            }

            foreach (SlidingSwitchInput input in _Property_Inputs.Values)
            {
                SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(input.Name);
                if (null != sp)
                {
                    input.SPID = sp.SPID;
                }
            }
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            SendOutputListToViewModel();
        }

        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromViewModel(value);

            if (null != value)
            {
                try
                {
                    // Exact type comparison, so packets of a derived type are ignored.
                    if (value.GetType() == typeof(SlidingSwitchCommandPacket))
                    {
                        SlidingSwitchCommandPacket scp = (SlidingSwitchCommandPacket)value;

                        // Any exception from SetOutput, such as a missing shared property for the
                        // new output, is caught below and only logged.
                        SetOutput(scp.OutputName);

                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        private void SetOutput(string outputName)
        {
            // Example: with "A" active, selecting "B" sends A.OffValue to A's property, then
            // B.OnValue to B's property. Selecting "A" again while it is active sends its off
            // value and then its on value.
            if (_Property_Outputs.Contains(outputName))
            {
                if (null != _CurrentActivatedOutput)
                {
                    base.SharedProperties.GetSharedProperty(_CurrentActivatedOutput.GetSPID())?.SendValue(_CurrentActivatedOutput.OffValue);
                }

                var setOutput = _Property_Outputs[outputName];
                _CurrentActivatedOutput = setOutput;

                base.SharedProperties.GetSharedProperty(setOutput.GetSPID()).SendValue(setOutput.OnValue);
            }
            else
            {
                SimpleTrace.Error("Sliding Switch - output " + outputName + " not found.");
            }
        }

        private void SendOutputListToViewModel()
        {
            // The packet carries this component's ID, and each entry copies the output's name, on
            // value and off value; it is sent in both the configuration and the values phase.
            SlidingSwitchOutputListTCDP slsl = new SlidingSwitchOutputListTCDP(base.ID);

            foreach (SlidingSwitchOutput output in _Property_Outputs.Values)
            {
                SlidingSwitchOutputPacket scop = new SlidingSwitchOutputPacket();
                scop.Name = output.Name;
                scop.OffValue = output.OffValue;
                scop.OnValue = output.OnValue;

                slsl.OutputList.Add(scop);
            }

            SendDataToView(slsl);
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class handles the property first; only if it reports false is the outputs
            // key handled here, and any other name returns false.
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!result)
            {
                switch (sInternalPropertyName)
                {
                    case "SlidingSwitchOutputs":
                        result = TriggerOutputsChanged(value, ref errorMessage);
                        break;
                    default:
                        result = false;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Is called when a new slider programm is set. Clears the SPs, which are not required anymore.
        /// </summary>
        public bool TriggerOutputsChanged(object value, ref string ErrorMessage)
        {
            // Builds one input "X_in" for each new output "X", reusing the SPID of an existing
            // property with that name. Both lists then go to the trimmer, outputs with no handler
            // and inputs with the receive handler. Returns true only if nothing throws; a value
            // that is not a SlidingSwitchOutputList is logged and returns false with ErrorMessage
            // unchanged.
            bool Result = false;

            try
            {
                SlidingSwitchOutputList SCOL = (SlidingSwitchOutputList)value;

                SlidingSwitchInputList SCIL = new SlidingSwitchInputList();

                foreach (SlidingSwitchOutput SO in SCOL.Values)
                {
                    var SI = new SlidingSwitchInput(SO.GetName() + "_in");

                    SharedProperty SP = base.SharedProperties.GetSharedPropertyByInternalName(SO.GetName() + "_in");

                    if (SP != null)
                    {
                        SI.SetSPID(SP.SPID);
                    }

                    SCIL.AddCandidate(SI);
                }

                SharedPropertyCandidateListTrimmer.Trim(new GetComponentIDDelegate(base.GetID), null, null, base.SharedProperties, SCOL, _Property_Outputs, ComponentCommunicationFacade.Singleton);

                SharedPropertyCandidateListTrimmer.Trim(new GetComponentIDDelegate(base.GetID), SPHandler_OtherSliderValueReceived, null, base.SharedProperties, SCIL, _Property_Inputs, ComponentCommunicationFacade.Singleton);
                Result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return Result;
        }

        private void SPHandler_OtherSliderValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                lock(_Lock)
                {
                    // Replace removes every "_in", not only the suffix, so "A_in" gives "A" but
                    // "Main_in" gives "M".
                    string outputName = sharedProperty.Name.Replace("_in", "");
                    
                    if (_Property_Outputs.Contains(outputName))
                    {
                        // The received value itself is not used; only which input fired matters,
                        // and that output's name is sent to the view as a command.
                        SlidingSwitchCommandPacket scp = new SlidingSwitchCommandPacket { ID = base.ID, OutputName = outputName };
                        ((ILayerCommunication)LayerCommunicationFacade.Singleton).SendCommandToView(scp);
                    }
                    else
                    {
                        SimpleTrace.Error("SlidingSwitch - SliderValue Received: Output not found (SP Name = " + sharedProperty.Name + " - Desired Output name = " + outputName + ")");
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
