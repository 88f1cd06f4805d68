using System;
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    #region CDeviceConfigurationRequest

    /// <summary>
    /// Device configuration request built on the generic message type, always with a header of type
    /// CEibnetIpMsgHeader10 and a CDeviceConfigurationRequestBody.
    /// </summary>
    public class CDeviceConfigurationRequest : CEibnetIpMsg
    {
        #region Construction

        public CDeviceConfigurationRequest()
        {
            m_MsgHeader = new CEibnetIpMsgHeader10();
            m_MsgBody = new CDeviceConfigurationRequestBody();
            Header.ServiceType = Body.ServiceType;
        }

        #endregion

        #region Members
        public CEibnetIpMsgHeader10 Header
        {
            get { return (CEibnetIpMsgHeader10)m_MsgHeader; }
            set { m_MsgHeader = value; }
        }

        public CDeviceConfigurationRequestBody Body
        {
            get { return (CDeviceConfigurationRequestBody)m_MsgBody; }
            set { m_MsgBody = value; }
        }
        #endregion
    }

    #endregion
}
