using System;

namespace Sydefen.Definitions.Multiconverter
{
    /// <summary>
    /// An output of a multiconverter: a shared property that sends what the user code puts into the
    /// output table under its name.
    /// </summary>
    [Serializable]
    public class MulticonverterOutputEntry : MulticonverterEntry<MulticonverterOutputEntry>
    {
        /// <summary>
        /// An output sends values of any type.
        /// </summary>
        public override Type GetTypeSending()
        {
            return typeof(object);
        }

        /// <summary>
        /// An output receives nothing.
        /// </summary>
        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}
