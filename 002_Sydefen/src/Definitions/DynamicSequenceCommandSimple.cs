using System;
using System.Collections.Generic;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.Definitions
{
    /// <summary>
    /// One step of a sequence: a value for each output (null leaves that output as it is) and the
    /// step's time as a factor of the sequence's base time. ValueCount is the number of outputs the
    /// sequence has now; values stored beyond it are kept and come back when outputs are added
    /// again.
    /// </summary>
    [Serializable]
    public class DynamicSequenceCommandSimple
    {
        #region Attributes
        private readonly List<DataPointValue> _Values = new List<DataPointValue>();
        #endregion Attributes

        #region Constructors
        public DynamicSequenceCommandSimple()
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
        /// Number of outputs the step has values for.
        /// </summary>
        public int ValueCount { get; set; }

        /// <summary>
        /// The stored values of all outputs, the hidden ones too (the saved form of the step).
        /// </summary>
        public DataPointValue[] Values
        {
            get { return _Values.ToArray(); }
            set
            {
                _Values.Clear();
                if (value != null)
                {
                    _Values.AddRange(value);
                }
            }
        }

        /// <summary>
        /// The value for an output (0 = Output1); null when the step leaves the output as it is.
        /// Setting a value beyond ValueCount widens the step to that output.
        /// </summary>
        public DataPointValue this[int index]
        {
            get { return index < _Values.Count ? _Values[index] : null; }
            set
            {
                while (_Values.Count <= index)
                {
                    _Values.Add(null);
                }
                _Values[index] = value;
                if (index >= ValueCount)
                {
                    ValueCount = index + 1;
                }
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Writes the step's values into the state of the outputs, one entry per output; a null
        /// entry tells that the output keeps its value in this step.
        /// </summary>
        public void Fill(System.Collections.IList state)
        {
            for (int i = 0; i < ValueCount; i++)
            {
                state[i] = this[i];
            }
        }
        #endregion Methods
    }
}
