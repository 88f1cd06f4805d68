using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// REQ.LOGOUT: The logout with its reason (HelperFunctions.GetLogoutReason).
    /// </summary>
    public class LogoutRequestChild : CommonChild
    {
        [XmlElement("CP-REASON")]
        public string Reason { get; set; }
    }
}
