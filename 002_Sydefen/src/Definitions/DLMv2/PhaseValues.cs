using System;

namespace Sydefen.Definitions.DLMv2
{
    /// <summary>
    /// One kind of current of a channel on its three phases (see Channel.GetCurrent).
    /// </summary>
    [Serializable]
    public class PhaseValues
    {
        private readonly double[] _Values = new double[3];

        /// <summary>
        /// The value of a phase; All gives the highest of the three.
        /// </summary>
        public double Get(Phases phase)
        {
            if (phase == Phases.All)
            {
                return GetMax();
            }
            return _Values[(int)phase - 1];
        }

        /// <summary>
        /// Sets a phase; All sets the three phases.
        /// </summary>
        public void Set(Phases phase, double value)
        {
            if (phase == Phases.All)
            {
                _Values[0] = _Values[1] = _Values[2] = value;
            }
            else
            {
                _Values[(int)phase - 1] = value;
            }
        }

        public double GetMax()
        {
            return Math.Max(_Values[0], Math.Max(_Values[1], _Values[2]));
        }

        public double GetMin()
        {
            return Math.Min(_Values[0], Math.Min(_Values[1], _Values[2]));
        }

        public PhaseValues Clone()
        {
            PhaseValues copy = new PhaseValues();
            Array.Copy(_Values, copy._Values, 3);
            return copy;
        }
    }
}
