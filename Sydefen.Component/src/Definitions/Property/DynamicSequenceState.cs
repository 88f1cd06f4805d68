using System.Collections;

namespace Sydefen.Component.Definitions.Property
{
    /// <summary>
    /// The output values of the sequence step played last, by output index (0 = Output1). A step
    /// fills it (DynamicSequenceCommandSimple.Fill); a null entry leaves its output untouched.
    /// </summary>
    public class DynamicSequenceState : ArrayList
    {
        /// <summary>
        /// The value for an output; null for an output the state holds no value for yet.
        /// </summary>
        public override object this[int index]
        {
            get { return index < Count ? base[index] : null; }
            set
            {
                while (Count <= index)
                {
                    Add(null);
                }
                base[index] = value;
            }
        }
    }
}
