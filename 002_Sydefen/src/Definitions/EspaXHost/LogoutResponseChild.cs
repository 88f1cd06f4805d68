using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// RSP.LOGOUT: The answer to the logout.
    /// </summary>
    public class LogoutResponseChild : CommonResponseChild
    {
    }
}
