using Sydefen.Definitions;
using Sydefen.Definitions.SerializableKeyValuePairs;

namespace Sydefen.Editors.BacNetCommon
{
    /// <summary>
    /// Edits the BACnet object type ids of a component (object type and the number the EDE files
    /// give it) in a grid. EditValue gives a copy of the list; OK takes the edited rows.
    /// </summary>
    public class BacNetObjectTypeForm : BacNetGridEditorForm<SerializableBacNetObjectTypeIntKeyValuePair>
    {
        public BacNetObjectTypeForm() : base("BACnet object types", 420, 480, false)
        {
        }

        public SerializableBacNetObjectTypeIntKeyValuePairList EditValue
        {
            get
            {
                SerializableBacNetObjectTypeIntKeyValuePairList list = new SerializableBacNetObjectTypeIntKeyValuePairList();
                foreach (SerializableBacNetObjectTypeIntKeyValuePair row in _Rows)
                    list.Add(Copy(row));
                return list;
            }
            set
            {
                Fill(value);
            }
        }

        protected override SerializableBacNetObjectTypeIntKeyValuePair Copy(SerializableBacNetObjectTypeIntKeyValuePair row)
        {
            return new SerializableBacNetObjectTypeIntKeyValuePair { Key = row.Key, Value = row.Value };
        }
    }
}
