/*
 * Provides the default message header. It serializes to nothing and reports no size of its own. It
 * stores the version tag and the body length for a versioned subclass to use. The version starts
 * as undefined and the body size as 0.
 */
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    public class CEibnetIpMsgHeader : CMandatoryConversionMethods
    {
        public CEibnetIpMsgHeader()
        {
            m_eMsgHeaderVersion = EibnetIpMsgHeaderVersion.EibnetIpMsgHeaderUndefined;
            m_nBodySize = 0;
        }
        public override CoreResult ToProtocolRep(ref ArrayList Packet)
        {
            CoreResult Result = CoreResult.CoreResultNoError;
            return Result;
        }

        public override CoreResult Initialize(ref ArrayList Packet)
        {
            CoreResult Result = CoreResult.CoreResultNoError;
            return Result;
        }
        public override int GetSize(int nDerivedTotalSize)
        {
            int nSize = nDerivedTotalSize;
            return nSize;
        }

        /// <summary>
        /// CEibnetIpMsg.ToProtocolRep sets this from the serialized body's byte count just before
        /// the header is written, so the header can encode the frame length.
        /// </summary>
        public int BodySize
        {
            get
            {
                return m_nBodySize;
            }
            set
            {
                m_nBodySize = value;
            }
        }


        /// <summary>
        /// CEibnetIpMsg.Initialize tests this after parsing and only builds a body when it equals
        /// S06V10, so a parsing subclass must set it.
        /// </summary>
        public EibnetIpMsgHeaderVersion MsgHeaderVersion
        {
            get
            {
                return m_eMsgHeaderVersion;
            }
            set
            {
                m_eMsgHeaderVersion = value;
            }
        }
        protected int m_nBodySize;
        protected EibnetIpMsgHeaderVersion m_eMsgHeaderVersion;

    }// class
}// namespace
