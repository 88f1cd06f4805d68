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

        /// <summary>
        /// Key of the text in its list (the editor's row ID).
        /// </summary>
        [DataMember]
        public int ID { get; set; }

        /// <summary>
        /// The shared property ID the editor's list keeps with the text.
        /// </summary>
        public Sydefen.Definitions.IDs.SharedPropertyID SPID { get; set; }

        /// <summary>
        /// A preset text is joined to no net (the switch text receives the number on its input).
        /// </summary>
        public bool GetInUse()
        {
            return false;
        }
    }
}
