/*
 * Declares an internal class that has no members.
 */
using System.Net.NetworkInformation;

namespace Sydefen.ComponentUtils.OCPP.V201.Controllers
{
    class Ctrlr
    {
    }
}
