/*
 * Lists the request verbs GET 0, POST 1, PUT 2 and DELETE 3.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Sydefen.Utils.HoneywellMbSecure.IsomHelper
{
    public enum ReqCmd
    {
        GET = 0x0,
        POST,
        PUT,
        DELETE
    }
}
