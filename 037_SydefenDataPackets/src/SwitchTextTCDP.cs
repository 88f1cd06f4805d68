using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the SwitchText views
    /// </summary>
    [Serializable]
    [DataContract]
    public class SwitchTextTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor, also used by Clone.
        /// </summary>
        public SwitchTextTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public SwitchTextTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// True if the text is triggered by voice
        /// </summary>
        private bool _VoiceTriggered;
        
        #endregion

        #region Properties

        /// <summary>
        /// The value of the received ObjectSurrogate object 
        /// </summary>
        [DataMember]
        public ObjectSurrogate ValueReceived { get; set; }

        /// <summary>
        /// The current state
        /// </summary>
        [DataMember]
        public Sydefen.Definitions.SwitchTextState State { get; set; }

        /// <summary>
        /// Get or set if the text is triggered by voice
        /// </summary>
        [DataMember]
        public bool VoiceTriggered
        {
            get { return _VoiceTriggered; }
            set { _VoiceTriggered = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Function creates a copy of ths packet
        /// </summary>
        /// <returns>The copy of the packet</returns>
        public Object Clone()
        {
            // Copies members one by one. A member added to this class or its base must also be
            // added here, or clones silently lose it.
            SwitchTextTCDP theClone = new SwitchTextTCDP();
            theClone.ID = this.ID;
            // A null ValueReceived stays null in the clone. The "as" cast yields null if Clone returns
            // another type.
            theClone.ValueReceived = this.ValueReceived == null ? null : this.ValueReceived.Clone() as ObjectSurrogate;
            theClone.State = this.State;
            theClone.VoiceTriggered = this.VoiceTriggered;
            // Base-class members are copied explicitly as well, because the new instance starts
            // from defaults.
            theClone.Visible = this.Visible;
            theClone.Opacity = this.Opacity;
            theClone.MasterPageID = this.MasterPageID;
            theClone.ClientID = this.ClientID;
            theClone.IsGetLVRequest = this.IsGetLVRequest;
            theClone.FontColorCode = this.FontColorCode;
            return theClone;
        }

        #endregion

        #endregion
    }
}
