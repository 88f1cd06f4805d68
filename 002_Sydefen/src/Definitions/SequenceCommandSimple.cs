using System;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.Definitions
{
    /// <summary>
    /// One step of a sequence of ten outputs (the fixed form before DynamicSequenceCommandSimple): a value for
    /// each output and the step's time as a factor of the sequence's base time.
    /// </summary>
    [Serializable]
    public class SequenceCommandSimple
    {
        #region Attributes
        private readonly DataPointValue[] _Values = new DataPointValue[10];
        #endregion Attributes

        #region Constructors
        public SequenceCommandSimple()
        {
            TimeFactor = 1.0;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Time of the step as a factor of the sequence's base time.
        /// </summary>
        public double TimeFactor { get; set; }

        /// <summary>
        /// The values of the ten outputs.
        /// </summary>
        public DataPointValue[] Values
        {
            get { return _Values; }
        }
        #endregion Properties
    }
}
