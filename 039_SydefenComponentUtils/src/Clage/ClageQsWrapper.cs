/*
 * Declares the delegate types for this namespace's debug, setup, consumption, state and
 * connection-change events.
 */
namespace Sydefen.ComponentUtils.Clage
{
    public delegate void DebugEventDelegate(DebugEventArgs Args);

    public delegate void SetupEventDelegate(SetupEventArgs Args);

    public delegate void ConsumptionEventDelegate(ConsumptionEventArgs Args);

    public delegate void StateEventDelegate(StateEventArgs Args);

    public delegate void ConnectionChanedEEventDelegate(ConnectionChanedEventArgs Args);
}
