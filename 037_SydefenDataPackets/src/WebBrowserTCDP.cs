/*
 * Carries a command, an address and a zoom factor to a Web-Browser view. All three are serialized
 * data members backed by private fields.
 */
using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Webbrowser;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "Web-Browser" views
    /// </summary>
    [Serializable]
    [DataContract]
    public class WebBrowserTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        public WebBrowserTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public WebBrowserTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion


        #region PublicMembers

        #region Parameters

        /// <summary>
        /// Holds the default WebbrowserToViewCommands value until set, so an unset request cannot
        /// be told apart from one explicitly set to that default.
        /// </summary>
        private WebbrowserToViewCommands _ActionRequest;
        /// <summary>
        /// Starts as null, not an empty string, until a caller sets URL.
        /// </summary>
        private string _URL;
        /// <summary>
        /// An int that starts at 0. No range is enforced here, so any int value, including negative
        /// ones, is passed on as set.
        /// </summary>
        private int _ZoomFactor;

        #endregion

        #region Properties
        [DataMember]
        public WebbrowserToViewCommands ActionRequest
        {
            get { return _ActionRequest; }
            set { _ActionRequest = value; }
        }

        [DataMember]
        public string URL
        {
            get { return _URL; }
            set { _URL = value; }
        }

        [DataMember]
        public int ZoomFactor
        {
            get { return _ZoomFactor; }
            set { _ZoomFactor = value; }
        }
        #endregion

        #endregion
    }
}
