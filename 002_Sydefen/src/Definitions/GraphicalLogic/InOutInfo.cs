using System;

namespace Sydefen.Definitions.GraphicalLogic
{
    /// <summary>
    /// An input or output element of a graphical logic layout as its host sees it: element id,
    /// data type and name, which the host turns into a shared property of the same name.
    /// </summary>
    [Serializable]
    public class InOutInfo
    {
        private ulong _id;
        private TypeCode _dataType;
        private string _name;
        private bool _isActivator;
        private bool _isInput;

        /// <summary>
        /// isActivator marks an activator element, which is an input that always carries a
        /// Boolean.
        /// </summary>
        public InOutInfo(ulong id, TypeCode dataType, string name, bool isActivator)
        {
            _id = id;
            _dataType = dataType;
            _name = name;
            _isActivator = isActivator;
        }

        public ulong ID
        {
            get { return _id; }
        }

        public TypeCode DataType
        {
            get { return _dataType; }
        }

        public string Name
        {
            get { return _name; }
        }

        public bool IsActivator
        {
            get { return _isActivator; }
        }

        /// <summary>
        /// True for the inputs of the layout, false for its outputs; set by the host when it files
        /// the entry.
        /// </summary>
        public bool IsInput
        {
            get { return _isInput; }
            set { _isInput = value; }
        }
    }
}
