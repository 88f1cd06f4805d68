/*
 * Edits an oscillator's cycle time and pulse width. Both are read from the element's parameters as
 * ushort at construction, and the properties change only these cached values. Commit writes the
 * name through the base class, then both values with set-parameter commands.
 */
using LorviTor;
using Definitions;
using System.Xml;

namespace NorneRel
{
    public class OscillatorParameterController : ParameterControllerBase
    {
        private ushort _pulseWidth;
        private ushort _cycleTime;

        public OscillatorParameterController(IElement theElement)
            : base(theElement)
        {
            this._cycleTime = XmlConvert.ToUInt16(theElement.GetParameter(ParameterDefinitions.Oscillator.ParameterCycleTimeName).Value);

            this._pulseWidth = XmlConvert.ToUInt16(theElement.GetParameter(ParameterDefinitions.Oscillator.ParameterPulseWidthName).Value);
        }

        public void Commit()
        {
            CommitName();
            CommitTimeSpan(ParameterDefinitions.Oscillator.ParameterCycleTimeName, this._cycleTime);
            CommitTimeSpan(ParameterDefinitions.Oscillator.ParameterPulseWidthName, this._pulseWidth);
        }

        /// <summary>
        /// Throws ComandResultException when validation fails; a value already written stays, so a
        /// failing pulse width leaves the new cycle time in place.
        /// </summary>
        private void CommitTimeSpan(string parameterName, ushort theValue)
        {
            IParameter parameter = LogicElement.GetParameter(parameterName);

            IComand comand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(parameter, XmlConvert.ToString(
                theValue));
            
            ComandResult result = comand.Validate();

            if (result.Result != ComandResult.ResultEnum.Ok)
            {
                throw new ComandResultException(result);
            }

            comand.Do();
        }

        public ushort CycleTime
        {
            get
            {
                return this._cycleTime;
            }
            set
            {
                this._cycleTime = value;
            }
        }

        public ushort PulseWidth
        {
            get
            {
                return this._pulseWidth;
            }
            set
            {
                this._pulseWidth = value;
            }
        }

        /// <summary>
        /// True when cycle time is at least the pulse width: cycle 100 with pulse 40 passes, pulse
        /// 120 fails. Commit does not consult this.
        /// </summary>
        public bool CanCommitCycleTime
        {
            get
            {
                return (this._cycleTime >= this._pulseWidth);
            }
        }

        /// <summary>
        /// Same rule as CanCommitCycleTime, since the constraint ties the two values together.
        /// </summary>
        public bool CanCommitPulseWidth
        {
            get
            {
                return this.CanCommitCycleTime;
            }
        }

    }
}
