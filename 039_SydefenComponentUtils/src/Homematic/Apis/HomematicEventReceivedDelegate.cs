/*
 * Handler type for the events raised through IApi.OnEvent.
 */
namespace Sydefen.ComponentUtils.Homematic.Apis;

public delegate void HomematicEventReceivedDelegate(HomematicEventArgs Args);
