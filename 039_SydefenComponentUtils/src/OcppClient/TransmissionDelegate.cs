/*
 * Handler type that receives the arguments of an OCPP transmission event.
 */
namespace Sydefen.ComponentUtils.OcppClient
{
    public delegate void TransmissionDelegate(TransmissionEventArgs Args);
}
