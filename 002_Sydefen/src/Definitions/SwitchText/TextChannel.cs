using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.SwitchText
{
    /// <summary>
    /// A preset text of a switch text: the text shown instead of a received whole number.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TextChannel
    {
        /// <summary>
        /// The received number the text stands for.
        /// </summary>
        [DataMember]
        public int Number { get; set; }

        [DataMember]
        public string Text { get; set; }
    }
}
