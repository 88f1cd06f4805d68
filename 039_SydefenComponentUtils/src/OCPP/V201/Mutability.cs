/*
 * Says whether a variable can be read, written, or both.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum Mutability
    {
        ReadOnly,
        WriteOnly,
        ReadWrite
    }
}
