using System;

namespace Sydefen.Definitions.GraphicalLogic
{
    /// <summary>
    /// A timer element of a graphical logic layout: its element id and name, from which the host
    /// names the timer's On, Off and Pulse inputs.
    /// </summary>
    [Serializable]
    public class TimerElementDescription
    {
        private ulong _timerID;
        private string _name;

        public ulong TimerID
        {
            get { return _timerID; }
            set { _timerID = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }
}
