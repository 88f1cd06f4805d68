/*
 * Carries rich-text content in three forms (plain text, RTF and HTML), a flag that asks for
 * HTML-to-RTF conversion, and a flag for sending data on OK. The only constructor takes a PPCID.
 */
using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Data packet to be used with a Rich-Text-Display SoftObject
    /// </summary>
    [Serializable]
    [DataContract]
    public class RichTextTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        public RichTextTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// Defaults to false, so data is not flagged to be sent on OK unless a caller sets it.
        /// </summary>
        private bool _SendDataOnOk;
        
        /// <summary>
        /// The attribute is on the field, not on the ConvertHtmlToRtf property, so the serialized
        /// member takes the field's name. Its initial value is true, but DataContractSerializer
        /// runs no field initializers, so a payload without this member deserializes as false.
        /// </summary>
        [DataMember]
        private bool _ConvertHtmlToRtf = true;
        
        /// <summary>
        /// The three text fields start empty rather than null. A deserialized packet holds only
        /// what was sent, because initializers are skipped.
        /// </summary>
        private string _PlainText = string.Empty;
        private string _Rtf = string.Empty;
        private string _HtmlText = string.Empty;

        #endregion


        #region Properties

        public bool ConvertHtmlToRtf
        {
            get { return _ConvertHtmlToRtf; }
            set { _ConvertHtmlToRtf = value; }
        }

        [DataMember]
        public bool SendDataOnOk
        {
            get { return _SendDataOnOk; }
            set { _SendDataOnOk = value; }
        }

        /// <summary>
        /// Plain text contents of the RichTextBox
        /// </summary>
        [DataMember]
        public string PlainText
        {
            get { return _PlainText; }
            set { _PlainText = value; }
        }

        /// <summary>
        /// RTF representation of the RichTextBox
        /// </summary>
        [DataMember]
        public string Rtf
        {
            get { return _Rtf; }
            set { _Rtf = value; }
        }

        /// <summary>
        /// Html representation of the RichTextBox
        /// </summary>
        [DataMember]
        public string HtmlText
        {
            get { return _HtmlText; }
            set { _HtmlText = value; }
        }

        #endregion

        #endregion
    }
}
