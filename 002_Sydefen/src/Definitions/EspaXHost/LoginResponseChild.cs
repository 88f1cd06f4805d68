using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// RSP.LOGIN: The answer to the login: the session ID the client uses from then on (its session element).
    /// </summary>
    public class LoginResponseChild : CommonResponseChild
    {
    }
}
