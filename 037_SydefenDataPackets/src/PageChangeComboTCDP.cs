using System;
using System.Collections;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with a View that should use a combobox to switch pages
    /// </summary>
    [Serializable]
    [DataContract]
    public class PageChangeComboTCDP : SwitchPageTCDP
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor. Base-class state comes from SwitchPageTCDP.
        /// </summary>
        public PageChangeComboTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public PageChangeComboTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion


        #region PublicMembers

        #region Parameters

        /// <summary>
        /// There is no initializer, so ht is null until set.
        /// </summary>
        private Hashtable _ht;
        private string _selectedText;

        #endregion

        #region Properties

        /// <summary>
        /// Get or set the Combobox options and PageID
        /// </summary>
        [DataMember]
        public Hashtable ht
        {
            // A Hashtable is untyped, so the contract serializer can only handle keys and values
            // whose types are primitive or registered as known types.
            get { return _ht; }
            set { _ht = value; }
        }

        /// <summary>
        /// Gets or sets selected Text of Combobox, according to data received from edge
        /// </summary>
        [DataMember]
        public string selectedText
        {
            get { return _selectedText; }
            set { _selectedText = value; }
        }

        #endregion

        #endregion
    }
}
