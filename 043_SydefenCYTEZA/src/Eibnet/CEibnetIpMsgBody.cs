/*
 * Provides the default message body. It writes no bytes, reads none, and adds nothing to the size
 * it is given. Service-specific bodies override these three methods. The service type starts as
 * ServiceTypeUndefined.
 */
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    public class CEibnetIpMsgBody : CMandatoryConversionMethods
    {
        public CEibnetIpMsgBody()
        {
            m_eServiceType = SvcType.ServiceTypeUndefined;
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


        public SvcType ServiceType
        {
            get
            {
                return m_eServiceType;
            }
            set
            {
                m_eServiceType = value;
            }
        }
        /// <summary>
        /// Read by CEibnetIpMsg.CreateHeader to fill the header's service type, so each concrete
        /// body must set it before a header is created.
        /// </summary>
        protected SvcType m_eServiceType;

    }// class
}// namespace
