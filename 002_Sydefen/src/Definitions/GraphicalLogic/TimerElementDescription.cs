using System;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.GraphicalLogic
{
    /// <summary>
    /// A timer element of a graphical logic layout: its element id and name, from which the host
    /// names the timer's On, Off and Pulse inputs. They receive delays in whole seconds.
    /// </summary>
    [Serializable]
    public class TimerElementDescription : ISharedPropertyCandidate
    {
        private ulong _timerID;
        private string _name;
        private bool _inUse;
        private SharedPropertyID _spid;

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

        #region ISharedPropertyCandidate

        public string GetName()
        {
            return _name;
        }

        /// <summary>
        /// The element id of the timer.
        /// </summary>
        public object GetIdentifier()
        {
            return _timerID;
        }

        public SharedPropertyID GetSPID()
        {
            return _spid;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            _spid = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            _inUse = bInUse;
        }

        public bool GetInUse()
        {
            return _inUse;
        }

        /// <summary>
        /// Takes over the name; the id stays, as it identifies the timer.
        /// </summary>
        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            _name = ((TimerElementDescription)isc)._name;
        }

        /// <summary>
        /// The timer inputs send nothing.
        /// </summary>
        public Type GetTypeSending()
        {
            return null;
        }

        /// <summary>
        /// A delay in seconds, up to a day.
        /// </summary>
        public Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(DataPoint4OctetSignedValue) };
        }

        #endregion
    }
}
