/*
 * Splits Homematic events into connection and other events; Connection is 0.
 */
namespace Sydefen.ComponentUtils.Homematic.Apis;

public enum EventTypes
{
    Connection,
    Event,
}
