using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "Pin-Page-Switch" SoftObject.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PinPageSwitchTCDP : SwitchPageTCDP
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor. Base-class state comes from SwitchPageTCDP.
        /// </summary>
        public PinPageSwitchTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public PinPageSwitchTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion
        

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// The PIN is held and serialized as plain text and is null until set.
        /// </summary>
        private string _pin;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the pin, needed to switch the page
        /// </summary>
        [DataMember]
        public string pin
        {
            get { return _pin; }
            set { _pin = value; }
        }

        #endregion

        #endregion

    }
}
