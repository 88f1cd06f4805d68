/*
 * Represents one complete EIBnet/IP frame as a header object plus a body object. To build an
 * outgoing frame, a caller gives a version and service type; CreateBody picks the body class and
 * CreateHeader then copies the body's service type into the header. To read an incoming frame,
 * Initialize inspects the version byte, fills a version-1.0 header, chooses the body subclass from
 * the header's service type, and lets that body read its fields. Serialization writes the body
 * first into a scratch list so the header can record the body length before the header bytes are
 * written. Parse and build failures are traced and rethrown as ApplicationException with the
 * original as inner exception.
 */
using System;
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    public class CEibnetIpMsg : CMandatoryConversionMethods
    {

        /// <summary>
        /// Uses the base header and base body, which serialize to nothing and report size zero,
        /// until real parts are attached or assigned through Header and Body.
        /// </summary>
        public CEibnetIpMsg()
        {
            m_MsgHeader = new CEibnetIpMsgHeader();
            m_MsgBody = new CEibnetIpMsgBody();
        }

        /// <summary>
        /// The body must exist before the header, because CreateHeader reads m_MsgBody.ServiceType;
        /// swapping the two steps would dereference a null body.
        /// </summary>
        public CEibnetIpMsg(EibnetIpMsgHeaderVersion EibnetIpVersion, SvcType ServiceType)
        {
            try
            {
                CreateBody(ServiceType);
            }
            catch (Exception E)
            {
                Sydefen.Definitions.SimpleTrace.Error("CEibnetIpMsg: Constructor failed in CreateBody." + E.ToString());
                throw new ApplicationException("CEibnetIpMsg: Constructor failed in CreateBody.", E);
            }
            try
            {
                CreateHeader(EibnetIpVersion);
            }
            catch (Exception E)
            {
                Sydefen.Definitions.SimpleTrace.Error("CEibnetIpMsg: Constructor failed in CreateHeader." + E.ToString());
                throw new ApplicationException("CEibnetIpMsg: Constructor failed in CreateHeader.", E);
            }
        }

        /// <summary>
        /// Parses the raw bytes through the inherited Initialize(byte[]), which wraps them in an
        /// ArrayList and calls the override below.
        /// </summary>
        public CEibnetIpMsg(byte[] abyPacket)
        {
            Initialize(abyPacket);
        }

        /// <summary>
        /// The body is serialized into its own list first so its byte count can be stored in
        /// BodySize before the header writes itself. The body bytes are then appended after the
        /// header bytes. For example, a 10-byte body sets BodySize to 10, and Packet receives the
        /// header bytes followed by those 10 bytes.
        /// </summary>
        public override CoreResult ToProtocolRep(ref ArrayList Packet)
        {

            ArrayList Body = new ArrayList();
            m_MsgBody.ToProtocolRep(ref Body);
            m_MsgHeader.BodySize = Body.Count;

            m_MsgHeader.ToProtocolRep(ref Packet);

            for (int i = 0; i < Body.Count; i++)
            {
                Packet.Add(Body[i]);
            }
            return CoreResult.CoreResultNoError;
        }

        /// <summary>
        /// The same list is handed first to the header and then to the body, so the body reads
        /// whatever the header's Initialize leaves in it. A list of fewer than two entries makes
        /// Packet[1] throw before any check. Any version byte other than 0x10 is rejected.
        /// </summary>
        public override CoreResult Initialize(ref ArrayList Packet)
        {
            CoreResult Result = CoreResult.CoreResultNoError;
            byte v10 = Convert.ToByte(0x10);
            if ((byte)Packet[1] == v10)
            {
                m_MsgHeader = new CEibnetIpMsgHeader10();
                try
                {
                    m_MsgHeader.Initialize(ref Packet);
                }
                catch (Exception E)
                {
                    Sydefen.Definitions.SimpleTrace.Error("Error initializing header" + E.ToString());
                    throw new ApplicationException("Error initializing header", E);
                }
            }
            else
            {
                throw new ApplicationException("Unsupported EibnetIp version in header: " + Packet[1].ToString());
            }

            // The header subclass sets its own MsgHeaderVersion; if it does not report S06V10, no
            // body is created and the method still returns no error.
            if (m_MsgHeader.MsgHeaderVersion == EibnetIpMsgHeaderVersion.EibnetIpMsgHeaderS06V10)
            {
                // Only the service types listed here can be parsed. A ConnectionStateRequest or
                // DescriptionRequest frame, for example, reaches the default branch and throws.
                switch (((CEibnetIpMsgHeader10)m_MsgHeader).ServiceType)
                {
                    case SvcType.ServiceTypeSearchRequest:
                        m_MsgBody = new CSearchRequestBody();
                        break;
                    case SvcType.ServiceTypeSearchResponse:
                        m_MsgBody = new CSearchResponseBody();
                        break;
                    case SvcType.ServiceTypeDescriptionResponse:
                        m_MsgBody = new CDescriptionResponseBody();
                        break;
                    case SvcType.ServiceTypeConnectRequest:
                        m_MsgBody = new CConnectRequestBody();
                        break;
                    case SvcType.ServiceTypeConnectResponse:
                        m_MsgBody = new CConnectResponseBody();
                        break;
                    case SvcType.ServiceTypeConnectionStateResponse:
                        m_MsgBody = new CConnectionStateResponseBody();
                        break;
                    case SvcType.ServiceTypeDisconnectResponse:
                        m_MsgBody = new CDisconnectResponseBody();
                        break;
                    case SvcType.ServiceTypeDisconnectRequest:
                        m_MsgBody = new CDisconnectRequestBody();
                        break;
                    case SvcType.ServiceTypeTunnelingRequest:
                        m_MsgBody = new CTunnelingRequestBody();
                        break;
                    case SvcType.ServiceTypeTunnelingAck:
                        m_MsgBody = new CTunnelingAckBody();
                        break;
                    case SvcType.ServiceTypeDeviceConfigurationRequest:
                        m_MsgBody = new CDeviceConfigurationRequestBody();
                        break;
                    case SvcType.ServiceTypeDeviceConfigurationAck:
                        m_MsgBody = new CDeviceConfigurationAckBody();
                        break;
                    case SvcType.ServiceTypeRoutingIndication:
                        m_MsgBody = new CRoutingIndicationBody();
                        break;
                    case SvcType.ServiceTypeRoutingLostMessage:
                        m_MsgBody = new CRoutingLostMessageBody();
                        break;
                    default:
                        throw new ApplicationException("Unknown service type: " + ((CEibnetIpMsgHeader10)m_MsgHeader).ServiceType.ToString());
                }

                try
                {
                    if (m_MsgBody != null)
                    {
                        m_MsgBody.Initialize(ref Packet);
                    }
                }
                catch (Exception E)
                {
                    Sydefen.Definitions.SimpleTrace.Error("Error initializing body" + E.ToString());
                    throw new ApplicationException("Error initializing body", E);
                }
            }
            return Result;
        }

        /// <summary>
        /// Adds the header and body sizes to any size a caller already accumulated, following the
        /// nDerivedTotalSize pattern of the conversion base class.
        /// </summary>
        public override int GetSize(int nDerivedTotalSize)
        {
            int nSize = nDerivedTotalSize;
            nSize += m_MsgHeader.GetSize(0);
            nSize += m_MsgBody.GetSize(0);
            return nSize;
        }
        /// <summary>
        /// Replaces the header reference; the ref is not needed for this and the caller's variable
        /// is left unchanged.
        /// </summary>
        public void AttachHeader(ref CEibnetIpMsgHeader Header)
        {
            m_MsgHeader = Header;
        }
        public void AttachBody(ref CEibnetIpMsgBody Body)
        {
            m_MsgBody = Body;
        }
        /// <summary>
        /// Only S06V10 produces a header; for any other version m_MsgHeader stays null when called
        /// from the versioned constructor.
        /// </summary>
        protected void CreateHeader(EibnetIpMsgHeaderVersion EibnetIpVersion)
        {
            if (EibnetIpVersion == EibnetIpMsgHeaderVersion.EibnetIpMsgHeaderS06V10)
            {
                m_MsgHeader = new CEibnetIpMsgHeader10();
                ((CEibnetIpMsgHeader10)m_MsgHeader).ServiceType = m_MsgBody.ServiceType;
            }
        }

        /// <summary>
        /// Covers only ten request and response types. Any other value throws. The message says
        /// "not defined" for values outside the enum or equal to ServiceTypeUndefined. It says "not
        /// implemented" for valid types without a case here, such as TunnelingRequest.
        /// </summary>
        protected void CreateBody(SvcType ServiceType)
        {
            switch (ServiceType)
            {
                case SvcType.ServiceTypeConnectionStateRequest:
                    m_MsgBody = new CConnectionStateRequestBody();
                    break;
                case SvcType.ServiceTypeConnectionStateResponse:
                    m_MsgBody = new CConnectionStateResponseBody();
                    break;
                case SvcType.ServiceTypeConnectRequest:
                    m_MsgBody = new CConnectRequestBody();
                    break;
                case SvcType.ServiceTypeConnectResponse:
                    m_MsgBody = new CConnectResponseBody();
                    break;
                case SvcType.ServiceTypeDescriptionRequest:
                    m_MsgBody = new CDescriptionRequestBody();
                    break;
                case SvcType.ServiceTypeDescriptionResponse:
                    m_MsgBody = new CDescriptionResponseBody();
                    break;
                case SvcType.ServiceTypeDisconnectRequest:
                    m_MsgBody = new CDisconnectRequestBody();
                    break;
                case SvcType.ServiceTypeDisconnectResponse:
                    m_MsgBody = new CDisconnectResponseBody();
                    break;
                case SvcType.ServiceTypeSearchRequest:
                    m_MsgBody = new CSearchRequestBody();
                    break;
                case SvcType.ServiceTypeSearchResponse:
                    m_MsgBody = new CSearchResponseBody();
                    break;
                default:
                    if( !Enum.IsDefined( typeof( SvcType ), ServiceType ) || ( ServiceType == SvcType.ServiceTypeUndefined) )
                    {
                        throw new ApplicationException("Service type not defined: " + ServiceType.ToString());
                    }
                    else
                    {
                        throw new ApplicationException("Service type not implemented: " + ServiceType.ToString() );
                    }
            }
        }
        public CEibnetIpMsgHeader Header
        {
            get
            {
                return m_MsgHeader;
            }
            set
            {
                m_MsgHeader = value;
            }
        }
        public CEibnetIpMsgBody Body
        {
            get
            {
                return m_MsgBody;
            }
            set
            {
                m_MsgBody = value;
            }
        }
        /// <summary>
        /// Set by the constructors, Initialize, AttachHeader/AttachBody or the properties; GetSize
        /// and ToProtocolRep dereference both without null checks.
        /// </summary>
        protected CEibnetIpMsgHeader m_MsgHeader;
        protected CEibnetIpMsgBody m_MsgBody;
    }// class
}// namespace
