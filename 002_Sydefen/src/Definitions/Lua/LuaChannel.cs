using System;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Lua
{
    /// <summary>
    /// A channel of the script component: a variable of the script that is an input, an output
    /// or a static value, with one shared property (or one for each element of an array
    /// channel, HelperFunctions.GetSpNameFromChannelName).
    /// </summary>
    [Serializable]
    public class LuaChannel : ISharedPropertyCandidate, ICloneable
    {
        private bool _InUse;

        /// <summary>
        /// The value the script sees: the value itself, or an object[] of NumberOfElements
        /// elements for an array channel. Not stored with the project.
        /// </summary>
        [NonSerialized]
        public object _currentValue;

        [NonSerialized]
        private object _LastValue;

        /// <summary>
        /// Number of the channel; its key in the list is the number as text.
        /// </summary>
        public int ID { get; set; }

        public string Name { get; set; } = string.Empty;

        public Direction Direction { get; set; }

        /// <summary>
        /// 1 for a plain value, more for an array.
        /// </summary>
        public uint NumberOfElements { get; set; } = 1;

        /// <summary>
        /// A new value of this input runs the script.
        /// </summary>
        public bool UseAsTriggerInput { get; set; }

        /// <summary>
        /// An output sends only values that differ from the one sent last.
        /// </summary>
        public bool TriggerOutputsOnlyOnchange { get; set; }

        /// <summary>
        /// The value the channel starts with.
        /// </summary>
        public DataPointValue DefaultValue { get; set; }

        /// <summary>
        /// The default value is sent when the component starts.
        /// </summary>
        public bool OutputDefaultValues { get; set; }

        /// <summary>
        /// An output takes over values other components send on its shared property.
        /// </summary>
        public bool ReflectExternalValues { get; set; }

        public SharedPropertyID SPID { get; set; }

        /// <summary>
        /// The value last sent (an object[] for an array channel); not stored with the project.
        /// </summary>
        public object LastValue
        {
            get { return _LastValue; }
            set { _LastValue = value; }
        }

        /// <summary>
        /// The value last sent, or of an array channel the element at index (-1: the whole value).
        /// </summary>
        public object GetLastValue(int index = -1)
        {
            if (index < 0)
            {
                return _LastValue;
            }
            object[] last = _LastValue as object[];
            return last != null && index < last.Length ? last[index] : null;
        }

        /// <summary>
        /// Sets the value last sent, or of an array channel the element at index (-1: the whole
        /// value).
        /// </summary>
        public void SetLastValue(object value, int index = -1)
        {
            if (index < 0)
            {
                _LastValue = value;
                return;
            }
            object[] last = _LastValue as object[];
            if (last == null || last.Length != NumberOfElements)
            {
                object[] array = new object[NumberOfElements];
                if (last != null)
                {
                    Array.Copy(last, array, Math.Min(last.Length, array.Length));
                }
                _LastValue = last = array;
            }
            last[index] = value;
        }

        /// <summary>
        /// Makes the current value an array of NumberOfElements elements, keeping the elements it
        /// already has.
        /// </summary>
        public void CheckInitArray()
        {
            object[] current = _currentValue as object[];
            if (current == null || current.Length != NumberOfElements)
            {
                object[] array = new object[NumberOfElements];
                if (current != null)
                {
                    Array.Copy(current, array, Math.Min(current.Length, array.Length));
                }
                _currentValue = array;
            }
        }

        /// <summary>
        /// The current value, or of an array channel the element at index (-1: the whole value).
        /// </summary>
        public object GetCurrentValue(int index = -1)
        {
            if (index < 0)
            {
                return _currentValue;
            }
            object[] current = _currentValue as object[];
            return current != null && index < current.Length ? current[index] : null;
        }

        /// <summary>
        /// Sets the current value, or of an array channel the element at index (-1: the whole
        /// value).
        /// </summary>
        public void SetCurrentValue(object value, int index = -1)
        {
            if (index < 0)
            {
                _currentValue = value;
                return;
            }
            CheckInitArray();
            ((object[])_currentValue)[index] = value;
        }

        /// <summary>
        /// Name of the shared property of the channel (index -1) or of an element of it.
        /// </summary>
        public string GetSpNameFromChannelName(int index)
        {
            return HelperFunctions.GetSpNameFromChannelName(this, index);
        }

        public object Clone()
        {
            LuaChannel copy = (LuaChannel)MemberwiseClone();
            copy._currentValue = null;
            copy._LastValue = null;
            return copy;
        }

        #region ISharedPropertyCandidate

        public string GetName()
        {
            return Name;
        }

        public object GetIdentifier()
        {
            return ID.ToString();
        }

        public SharedPropertyID GetSPID()
        {
            return SPID;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            SPID = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            _InUse = bInUse;
        }

        public bool GetInUse()
        {
            return _InUse;
        }

        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            LuaChannel other = (LuaChannel)isc;
            ID = other.ID;
            Name = other.Name;
            Direction = other.Direction;
            NumberOfElements = other.NumberOfElements;
            UseAsTriggerInput = other.UseAsTriggerInput;
            TriggerOutputsOnlyOnchange = other.TriggerOutputsOnlyOnchange;
            DefaultValue = other.DefaultValue;
            OutputDefaultValues = other.OutputDefaultValues;
            ReflectExternalValues = other.ReflectExternalValues;
        }

        /// <summary>
        /// Outputs and static values send; an input sends nothing.
        /// </summary>
        public Type GetTypeSending()
        {
            return Direction == Direction.Input ? null : typeof(object);
        }

        /// <summary>
        /// Inputs receive any value; so do outputs that reflect external values.
        /// </summary>
        public Type[] GetTypeReceiving()
        {
            return Direction == Direction.Input || ReflectExternalValues ? new Type[] { typeof(object) } : null;
        }

        #endregion
    }
}
