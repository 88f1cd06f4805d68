using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with any view with a button to switch to a selected page.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PageSwitchColorButtonTCDP : SwitchPageTCDP
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor. Base-class state comes from SwitchPageTCDP.
        /// </summary>
        public PageSwitchColorButtonTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public PageSwitchColorButtonTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// Backing fields hold type defaults until set: false for the flags, and the zero value for
        /// the enums.
        /// </summary>
        private ContentAlignment _ImageAlign;
        private bool _StateBool;
        private bool _MouseOverEnabled;
        private bool _IsUndefinedState;
        private ControlState _State;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the alignment of the backgroundimages
        /// </summary>
        [DataMember]
        public ContentAlignment ImageAlign
        {
            get { return _ImageAlign; }
            set { _ImageAlign = value; }
        }

        /// <summary>
        /// StateBool, IsUndefinedState and State are independent members. Nothing here keeps them
        /// consistent with each other.
        /// </summary>
        [DataMember]
        public bool StateBool
        {
            get { return _StateBool; }
            set { _StateBool = value; }
        }

        [DataMember]
        public bool MouseOverEnabled
        {
            get { return _MouseOverEnabled; }
            set { _MouseOverEnabled = value; }
        }

        /// <summary>
        /// Separate flag for the undefined state, because StateBool alone can only hold true or
        /// false.
        /// </summary>
        [DataMember]
        public bool IsUndefinedState
        {
            get { return _IsUndefinedState; }
            set { _IsUndefinedState = value; }
        }

        [DataMember]
        public ControlState State
        {
            get { return _State; }
            set { _State = value; }
        }

        #endregion

        #endregion
    }
}
