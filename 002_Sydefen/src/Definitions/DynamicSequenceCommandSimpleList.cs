using System;
using System.Collections;
using System.Xml.Serialization;

namespace Sydefen.Definitions
{
    /// <summary>
    /// The steps of a sequence in the order they are played (DynamicSequenceCommandSimple). The
    /// number of outputs is given to every step; a step keeps the values of outputs that are
    /// taken away, so they come back when the number grows again. The number is not saved with
    /// the list: its owner sets it again after loading.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(DynamicSequenceCommandSimple))]
    public class DynamicSequenceCommandSimpleList : ArrayList
    {
        #region Attributes
        private int _NumberOfOutputs;
        #endregion Attributes

        #region Constructors
        public DynamicSequenceCommandSimpleList()
        {
        }

        public DynamicSequenceCommandSimpleList(int numberOfOutputs)
        {
            _NumberOfOutputs = numberOfOutputs;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Number of outputs each step has values for.
        /// </summary>
        public int NumberOfOutputs
        {
            get { return _NumberOfOutputs; }
            set
            {
                _NumberOfOutputs = value;
                foreach (DynamicSequenceCommandSimple command in this)
                {
                    command.ValueCount = value;
                }
            }
        }
        #endregion Properties
    }
}
