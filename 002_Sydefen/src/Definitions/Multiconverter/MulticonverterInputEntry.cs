using System;

namespace Sydefen.Definitions.Multiconverter
{
    /// <summary>
    /// An input of a multiconverter: a shared property that receives any value and hands it to the
    /// user code under its name.
    /// </summary>
    [Serializable]
    public class MulticonverterInputEntry : MulticonverterEntry<MulticonverterInputEntry>
    {
        /// <summary>
        /// An input sends nothing.
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        /// <summary>
        /// An input takes values of any type.
        /// </summary>
        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }
    }
}
