/*
 * Declares the license serialization callbacks. One fires on initialization with the serializable
 * sender; the other fires on a value change with the entry and its old value.
 */
using System.Runtime.Serialization;

namespace Sydefen.Utils.License
{
    public delegate void InitializeSerializationHandler(SerializableSydefen sender);
    public delegate void ValueChangedHandler(SerializationEntry se, object oldValue);
}
