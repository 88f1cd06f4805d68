/*
 * Handler types for received HEOS events, debug output and sent messages.
 */
namespace Sydefen.ComponentUtils.DenonHeos;

public delegate void EventDelegate(EventReceivedEventArgs Args);
public delegate void DebugDelegate(DebugEventArgs Args);
public delegate void SentMessagesDelegate(SentMessagesEventArgs Args);
