using System;
using System.Xml;

using LorviTor;
using Definitions;


namespace SELDATRO.RuntimeEngine
{
    /// <summary>
    /// Calculates the output signal for an output (eg. CYTEZA output).
    /// </summary>
    public class OutputCalculator : ICalculationStrategy
    {
        #region private/Protected members
        /// <summary>
        /// Together with _booleanSendType and _alwaysSendOnStartup, these parameters decide only
        /// whether the signal is new. They never change its value.
        /// </summary>
        private ParameterDefinitions.Output.SendTypes _sendType;
        private ParameterDefinitions.Output.AdditionalBooleanSendTypes _booleanSendType;
        private bool _alwaysSendOnStartup;
        private TypeCode _datatype;
        private Signal _signal;
        private bool _firstCalculation = true;
        #endregion


        #region ctor/init

        public OutputCalculator( IElement element )
        {
            // Parsing ignores case here, unlike in MinMaxFinderCalculator.
            _datatype = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.Output.ParameterDataTypeName).Value, true);
            _signal = new Signal(Value.CreateDefault(_datatype), false);
            _sendType = (ParameterDefinitions.Output.SendTypes)Enum.Parse(typeof(ParameterDefinitions.Output.SendTypes), element.GetParameter(ParameterDefinitions.Output.ParameterSendTypeName).Value, true);
            _booleanSendType = (ParameterDefinitions.Output.AdditionalBooleanSendTypes)Enum.Parse(typeof(ParameterDefinitions.Output.AdditionalBooleanSendTypes), element.GetParameter(ParameterDefinitions.Output.ParameterBooleanAdditionalSendTypeName).Value, true);
            _alwaysSendOnStartup = XmlConvert.ToBoolean(element.GetParameter(ParameterDefinitions.Output.ParameterAlwaysSendOnStartup).Value);
        }

        #endregion

        #region ICalculationStrategy Members

        /// <summary>
        /// Calculates the signal to raise.
        /// Remember the new signal until a new signal is calculated.
        /// </summary>
        public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
        {
            PointSignals outSignals = new PointSignals();
            // With no input signals, the previous _signal and its new state stay in place
            // unchanged.
            if (inputSignals.Count > 0)
            {
                PointSignal current = inputSignals[ParameterDefinitions.Output.NameOfIn];
                _signal = AdjustSignalToSendTypes(current.Signal);
                // Cleared after the first real input, so the startup override applies to one
                // calculation only, until ResetState.
                _firstCalculation = false;
            }
            // Always returns an empty list. Callers read the result through CurrentSignal.
            return outSignals;
        }

        /// <summary>
        /// Should be retrieved after calculation to know the actual output signal with it's ´new'-state.
        /// </summary>
        public Signal CurrentSignal
        {
            get { return _signal; }
        }

        /// <summary>
        /// Generates the signals which need to be raised for initialisation.
        /// </summary>
        public PointSignals InitialSignals
        {
            get 
            { 
                // at the moment, nothing to do.
                return new PointSignals(); 
            }
        }

        public void ResetState()
        {
            _firstCalculation = true;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Adjusts the given signal to the send modes.
        /// </summary>
        /// <param name="signal">The signal calculated</param>
        /// <returns>The same signal, but with the 'New'-state adjusted to meet the send modes.</returns>
        private Signal AdjustSignalToSendTypes( Signal signal )
        {
            // This forces the first calculation to be new when "always send on startup" is set.
            bool sendOnStartup = _firstCalculation && _alwaysSendOnStartup;

            // Any other send type keeps the incoming new flag as it is.
            if (_sendType == ParameterDefinitions.Output.SendTypes.OnEveryCalculation)
                signal = new Signal(signal.Value, signal.IsNew || sendOnStartup ); 
            else if (_sendType == ParameterDefinitions.Output.SendTypes.OnlyOnValueChange)
                signal = new Signal(signal.Value, signal.Value != _signal.Value ? true : sendOnStartup );
             
            // Handle individual boolean additions only if signal is 'New'
            if (_datatype == TypeCode.Boolean && signal.IsNew == true)
            {
                // A received false is sent as old, so it is suppressed even under OnEveryCalculation.
                if (_booleanSendType == ParameterDefinitions.Output.AdditionalBooleanSendTypes.OnlyTrue && 
                    signal.Value.AsBoolean == false)
                {
                    signal = signal.AsOld;
                }
                else if (_booleanSendType == ParameterDefinitions.Output.AdditionalBooleanSendTypes.OnlyFalse && 
                    signal.Value.AsBoolean == true)
                {
                    signal = signal.AsOld;
                }
            }
                
            return signal;
        }

        public TypeCode DataType
        {
            get { return _datatype; }
        }

        #endregion
    }
}
