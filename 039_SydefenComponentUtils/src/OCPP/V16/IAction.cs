/*
 * Common to requests and responses: message id and action name.
 */
namespace Sydefen.ComponentUtils.OCPP.V16
{
    public interface IAction
    {
        string MessageId { get; set; }
        string Name { get; set; }
    }
}
