using System;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.Definitions.NestedList
{
    /// <summary>
    /// A data point value of a control node as written in XML: the name of the node's property,
    /// the value's type and its bus bytes (hex). The XmlSerializer knows only the types it is
    /// told about, the values of a node may be of any data point type.
    /// </summary>
    [Serializable]
    public class NestedListDataPointEntry
    {
        public string Name { get; set; } = string.Empty;
        public string Type { get; set; } = string.Empty;
        public string Data { get; set; } = string.Empty;

        public static NestedListDataPointEntry Create(string name, DataPointDataEdit value)
        {
            if (value == null || value.DataPointValue == null)
            {
                return null;
            }
            return new NestedListDataPointEntry
            {
                Name = name,
                Type = value.DataPointValue.GetType().FullName,
                Data = BitConverter.ToString(value.DataPointValue.Data ?? new byte[0]).Replace("-", string.Empty),
            };
        }

        /// <summary>
        /// The value again; null when the type is unknown.
        /// </summary>
        public DataPointDataEdit ToDataPointDataEdit()
        {
            Type type = System.Type.GetType(Type ?? string.Empty);
            if (type == null || !typeof(DataPointValue).IsAssignableFrom(type))
            {
                return null;
            }
            DataPointValue value = (DataPointValue)Activator.CreateInstance(type);
            string hex = Data ?? string.Empty;
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            }
            value.Data = bytes;
            return new DataPointDataEdit(value);
        }
    }
}
